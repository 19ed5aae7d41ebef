using UnityEngine;

public static class ExtendFunc
{
    /// <summary>
    /// 获取物体上的组件，如果没有的话就加个
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();

        if (!comp)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// DestroyComponent
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    public static void DestroyComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();

        if (comp)
        {
            GameObject.Destroy(comp);
        }
    }

    /// <summary>
    /// Find
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trans"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T Find<T>(this Transform trans, string path) where T : Component
    {
        var tran = trans.Find(path);
        if (tran != null)
        {
            T t = tran.GetComponent<T>();
            if (t != null)
            {
                return t;
            }
        }

        return null;
    }
}
