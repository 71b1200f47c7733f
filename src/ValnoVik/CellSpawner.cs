/*
 * Takes an object from the pool named by m_PoolObject and makes it a child at this spawner's
 * position. It then activates the object and runs its IInizializable Init if it has one. Returns
 * null when the pool or a free object is missing.
 */
using UnityEngine;


namespace ValnoVik
{

	internal sealed class CellSpawner : MonoBehaviour
	{

		[SerializeField] private string m_PoolObject;
		

		public string poolObject 
		{
			get { return this.m_PoolObject; }
		}

		
		[ContextMenu("Spawn")]
		public GameObject Spawn()
		{
			Pool pool = PoolManager.GetPoolByName(m_PoolObject);
			if (pool != null)
			{
				GameObject go = pool.GetPooledObject();
				if (go != null)
				{
					go.transform.SetParent(transform);
					go.transform.localPosition = Vector3.zero;
					go.SetActive(true);
					
					IInizializable initializable = go.GetComponent<IInizializable>();
					if (initializable != null)
					{
						initializable.Init();
					}
					
					return go;
				}
			}

			return null;
		}
	}

}
