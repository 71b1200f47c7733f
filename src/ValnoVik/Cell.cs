/*
 * Represents one level segment with several spawn points. Init rolls each point's chance and takes
 * a pooled object from that point's CellSpawner. DisableCell sends those objects back to the
 * pool's default container. Each CellObject remembers the object it spawned and tags it with its
 * spawner. On disable it only deactivates objects that still report that spawner as current, which
 * leaves alone objects another spawner has since taken.
 */
using UnityEngine;


namespace ValnoVik
{
	
	[DisallowMultipleComponent]
	internal sealed class Cell : MonoBehaviour
	{
		/// <summary>
		/// Cell object abstraction
		/// </summary>
		[System.Serializable]
		private class CellObject
		{
			
			/// <summary>
			/// Prefab spawner
			/// </summary>
			[SerializeField] private CellSpawner m_Spawner;

			
			/// <summary>
			/// Chance of spawn cell object
			/// 0 - not spawn (None)
			/// 1 - spawn (100 percent)
			/// </summary>
			[SerializeField] [Range(0.0f, 1.0f)] private float m_Chance = 0;


			/// <summary>
			/// Temporary object cell reference
			/// </summary>
			private GameObject m_TempGameObject = null;


			public CellObject(CellSpawner spawner, float chance)
			{
				this.m_Spawner = spawner;
				this.m_Chance = chance;
			}

			public CellSpawner spawner 
			{
				get { return this.m_Spawner; }
			}
			public void Init()
			{
				// A chance of exactly 1 spawns without rolling. Otherwise the roll passes when the
				// chance is at least the random value, so 0.3 spawns about 30 percent of the time
				// and 0 almost never.
				if( m_Chance == 1.0f )
				{
					SpawnObject(m_Spawner.Spawn());
				}
				else if( m_Chance >= UnityEngine.Random.Range(0.0f, 1.0f) )
				{
					SpawnObject(m_Spawner.Spawn());
				}
				
			}
			
			public void Disable()
			{
				if( m_TempGameObject != null )
				{
					SpawnerObject spawnerObject = m_TempGameObject.GetComponent<SpawnerObject>();
					// The reference is cleared even when this check fails, so a second Disable
					// does nothing.
					if( spawnerObject != null && spawnerObject.IsCurrentSpawner(m_Spawner) )
					{
						m_TempGameObject.SetActive(false);
						PoolManager.SetDefaultContainer(m_TempGameObject);
					}
					
					m_TempGameObject = null;
				}
			}


			private void SpawnObject(GameObject spawnerGameObject)
			{
                // A failed spawn returns early and leaves m_TempGameObject as it was.
                if (spawnerGameObject == null)
                {
                    return;
                }

                m_TempGameObject = spawnerGameObject;
                SpawnerObject spawnerObject = m_TempGameObject.GetComponent<SpawnerObject>();
                if (spawnerObject != null)
                {
                    spawnerObject.SetSpawner(m_Spawner);
                }
            }
		}
		
		
		/// <summary>
		/// Main cell objects
		/// </summary>
		[SerializeField] private CellObject[] m_CellObjects;

		
        
        public void Init()
		{
			// Requires m_CellObjects to be assigned; each entry rolls on its own.
			for (int i = 0; i < m_CellObjects.Length; i++)
			{
				m_CellObjects[i].Init();
			}
		}


		public void DisableCell()
		{
			for (int i = 0; i < m_CellObjects.Length; i++)
			{
				m_CellObjects[i].Disable();
			}
		}

	}

}
