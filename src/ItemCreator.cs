/*
 * Keeps one PrefabPool per prefab name under a single pool root that survives scene loads, and
 * spawns and despawns instances through those pools. A pool is created either by preloading a
 * fixed list of names through ResourceManager, or lazily the first time SpawnPlantOrAnimalByName
 * meets an unknown name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemCreator
{
    public Dictionary<string, PrefabPool> farmPools;
    Transform poolRoot;

    string[] preloadNames = new string[] { "tree0", "tree1" };

    public ItemCreator()
    {
        farmPools = new Dictionary<string, PrefabPool>();

        poolRoot = new GameObject("PoolRoot").transform;

        GameObject.DontDestroyOnLoad(poolRoot.gameObject);
    }

    public void PreLoadAllPrefabs(string[] allPrefabNames, Action callBack)
    {

    }
    public void PreLoadAllPrefabs(Action callBack)
    {
        // ResourceManager receives AddPool as the handler for each loaded prefab, plus the
        // caller's callBack.
        Singleton<ResourceManager>.Instance.LoadMultiPrefabs(preloadNames, AddPool, callBack);
    }

    public void AddPool(GameObject prefabObj)
    {
        AddPool(prefabObj.name, prefabObj, poolRoot);
    }

    public void AddPool(string prefabName, GameObject prefabObj, Transform root)
    {
        // An existing pool is never replaced, so the first prefab registered under a name wins.
        if (farmPools.ContainsKey(prefabName))
        {
            return;
        }

        PrefabPool newPool = new PrefabPool(prefabObj.transform, root);

        farmPools.Add(prefabName, newPool);
    }

    public Transform SpawnByName(string name)
    {
        // Unlike SpawnPlantOrAnimalByName, an unknown name returns null instead of loading the
        // prefab.
        if (!farmPools.ContainsKey(name))
        {
            return null;
        }

        return farmPools[name].Spawn();
    }

    public void DeSpawn(string name, Transform tran, bool parentChange = true)
    {
        if (!farmPools.ContainsKey(name))
        {
            return;
        }

        farmPools[name].Despawn(tran, parentChange);
    }

    //植树
    public Transform SpawnPlant(PlantItem plantItem)
    {
        return SpawnPlantOrAnimalByName(plantItem.itemName);
    }

    //通过名字创建植物或动物
    public Transform SpawnPlantOrAnimalByName(string name)
    {
        if (!farmPools.ContainsKey(name))
        {
            GameObject obj = Singleton<ResourceManager>.Instance.LoadPrefabSync(name);

            // The loaded object is renamed to the requested name because AddPool keys the pool by
            // object name; without this, the lookup just below could miss.
            obj.name = name;

            AddPool(obj);

            return farmPools[name].Spawn();
        }

        return farmPools[name].Spawn();
    }

    public void DeSpawnPlant(string name, Transform tran, bool parentChange = true)
    {
        // Same as DeSpawn, but logs an error for an unknown name instead of returning silently.
        if (!farmPools.ContainsKey(name))
        {
            Debug.LogError("UnSpawn Error!!!");
            return;
        }

        farmPools[name].Despawn(tran, parentChange);
    }
}
