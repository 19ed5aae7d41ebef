using System.Collections.Generic;
using UnityEngine;

//同一预制物的对象池  回收的对象隐藏  创建时优先复用
public class PrefabPool
{
    private Transform prefab;
    private Transform root;
    private List<Transform> despawned = new List<Transform>();

    public PrefabPool(Transform prefabTran, Transform poolRoot)
    {
        prefab = prefabTran;
        root = poolRoot;
        //模板本身留在池中不显示
        prefab.SetParent(root);
        prefab.gameObject.SetActive(false);
    }

    public Transform Spawn()
    {
        Transform tran;
        if (despawned.Count > 0)
        {
            tran = despawned[despawned.Count - 1];
            despawned.RemoveAt(despawned.Count - 1);
        }
        else
        {
            tran = GameObject.Instantiate(prefab.gameObject).transform;
            tran.name = prefab.name;
            tran.SetParent(root);
        }
        tran.gameObject.SetActive(true);
        return tran;
    }

    public void Despawn(Transform tran, bool parentChange)
    {
        tran.gameObject.SetActive(false);
        if (parentChange)
        {
            tran.SetParent(root);
        }
        despawned.Add(tran);
    }
}
