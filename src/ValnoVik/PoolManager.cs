using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's pools. At start each pool is filled with poolAmount inactive copies of its
/// object, kept under this object, which is also where objects go back when a cell lets them go.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    [SerializeField] private List<Pool> m_Pools = new List<Pool>();

    public static Transform objectsCointainer { get { return instance.transform; } }

    private void Awake()
    {
        instance = this;

        foreach (Pool pool in m_Pools)
        {
            pool.pooledObjects = new List<GameObject>();
            for (int i = 0; i < pool.poolAmount; i++)
                AddObjectToPool(pool);
        }
    }

    /// <summary>
    /// Null when the scene has no pool of that name.
    /// </summary>
    public static Pool GetPoolByName(string name)
    {
        return instance.m_Pools.Find(pool => pool.name == name);
    }

    /// <summary>
    /// Adds one more inactive copy to the pool and returns it.
    /// </summary>
    public GameObject AddObjectToPool(Pool pool)
    {
        GameObject go = Instantiate(pool.pooledObject);
        go.SetActive(false);
        SetDefaultContainer(go);
        pool.pooledObjects.Add(go);
        return go;
    }

    public static void SetDefaultContainer(GameObject go)
    {
        go.transform.SetParent(objectsCointainer);
    }
}
