using System;
using System.Collections.Generic;
using UnityEngine;

//资源管理  资源都在Resources下:
//  界面      UI/<name>
//  预制物    <name>          (农田 牧场 动植物等)
//  包内资源  <bundle>/<name>  (音乐 音效 图集 xml ...)
public class ResourceManager : Singleton<ResourceManager>
{
    //预加载的预制物模板
    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public void LoadUI(string name, Action<GameObject> onLoaded)
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + name));
        go.name = name;
        if (onLoaded != null)
        {
            onLoaded(go);
        }
    }

    private GameObject GetPrefab(string name)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(name, out prefab) || prefab == null)
        {
            prefab = Resources.Load<GameObject>(name);
            if (prefab != null)
            {
                prefabs[name] = prefab;
            }
        }
        return prefab;
    }

    public GameObject LoadPrefabSync(string name)
    {
        GameObject go = GameObject.Instantiate(GetPrefab(name));
        go.name = name;
        return go;
    }

    //预加载一组预制物  没有预制物的名字(资源文件夹)跳过
    public void LoadMultiAssets(string[] names, Action onComplete)
    {
        foreach (string name in names)
        {
            GetPrefab(name);
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public void PreLoadMultiAssetbundles(string[] names, Action onComplete)
    {
        LoadMultiAssets(names, onComplete);
    }

    //逐个创建预制物  每个创建好后回调
    public void LoadMultiPrefabs(string[] names, Action<GameObject> onLoaded, Action onComplete)
    {
        foreach (string name in names)
        {
            onLoaded(LoadPrefabSync(name));
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public AudioClip LoadAudioClipSync(string bundleName, string name)
    {
        return Resources.Load<AudioClip>(bundleName + "/" + name);
    }

    public void LoadSprite(string atlasName, string spriteName, Action<Sprite> onLoaded)
    {
        onLoaded(Resources.Load<Sprite>(atlasName + "/" + spriteName));
    }

    public string LoadXmlStringSync(string bundleName, string fileName)
    {
        return Resources.Load<TextAsset>(bundleName + "/" + fileName).text;
    }

    public void UnLoadResource(string name)
    {
        prefabs.Remove(name);
    }

    public void ClearAssets()
    {
        prefabs.Clear();
        Resources.UnloadUnusedAssets();
    }
}
