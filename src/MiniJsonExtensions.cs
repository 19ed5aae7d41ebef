using System.Collections.Generic;

/// <summary>
/// 给Json编码和解码的相应函数添加拓展方法
/// </summary>
public static class MiniJsonExtensions
{
    /// <summary>
    /// 将hashtable转化为json字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string toJson(this System.Collections.Hashtable obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    /// <summary>
    /// 将dictionary转化为json字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string toJson(this Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    /// <summary>
    /// 将json字符串转换为数组类型
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static System.Collections.ArrayList arrayListFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as System.Collections.ArrayList;
    }

    /// <summary>
    /// 将json字符串转换为Hashtable
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static System.Collections.Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as System.Collections.Hashtable;
    }
}
