/*
 * Hands out the first pooled instance that is inactive in the hierarchy; if none is free,
 * PoolManager adds one when willGrow is set, otherwise null is returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Pool
{
    public string name;
    [Space(5f)] public GameObject pooledObject;
    public List<GameObject> pooledObjects;
    public int poolAmount = 10;
    public bool willGrow = true;

    public GameObject GetPooledObject()
    {
        for (var i = 0; i < pooledObjects.Count; i++)
            if (!pooledObjects[i].activeInHierarchy)
                return pooledObjects[i];

        if (willGrow)
            return PoolManager.instance.AddObjectToPool(this);

        return null;
    }
}
