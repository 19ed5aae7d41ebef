/*
 * Loads named AnimationCurves from XML text fetched through ResourceManager and keeps them in a
 * static lookup until UnLoad. Load must run before GetCurveByName, DisplayAllCurves or UnLoad,
 * because all three use the dictionary it creates. Each child of the AnimationInfos root is one
 * curve named by its element name and holds Key elements in the format AnimationCurveWriter
 * writes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;

public static class AnimationCurveReader
{
    private static XDocument xAnimDoc;

    private static Dictionary<string, AnimationCurve> curveDic;



    /// <summary>
    /// Load操作
    /// </summary>
    /// <param name="assetbundleName"></param>
    /// <param name="fileName"></param>
    public static void Load(string assetbundleName, string fileName)
    {
        // Each Load starts a fresh dictionary, so curves from an earlier load are dropped rather
        // than merged.
        curveDic = new Dictionary<string, AnimationCurve>();

        string xml = Singleton<ResourceManager>.Instance.LoadXmlStringSync(assetbundleName, fileName);

        xAnimDoc = XDocument.Parse(xml);


        var anims = xAnimDoc.Element("AnimationInfos").Elements();

        foreach (var anim in anims)
        {
            string name = anim.Name.ToString();

            List<Keyframe> frames = new List<Keyframe>();

            var keys = anim.Elements("Key");
            foreach (var key in keys)
            {
                // Info holds time_value_inTangent_outTangent; for example "0.5_1_0_2" becomes a
                // key at time 0.5 with value 1, in tangent 0 and out tangent 2. Invariant culture
                // keeps the dot as decimal separator whatever the device locale.
                string[] kframe = key.Attribute("Info").Value.Split('_');

                Keyframe kf = new Keyframe(float.Parse(kframe[0], CultureInfo.InvariantCulture), float.Parse(kframe[1], CultureInfo.InvariantCulture), float.Parse(kframe[2], CultureInfo.InvariantCulture), float.Parse(kframe[3], CultureInfo.InvariantCulture));
                frames.Add(kf);
            }

            AnimationCurve curve = new AnimationCurve(frames.ToArray());

            // Add throws on a repeated element name, so curve names must be unique in the file.
            curveDic.Add(name, curve);
        }

    }

    public static void UnLoad()
    {
        curveDic.Clear();
        curveDic = null;

        xAnimDoc = null;
    }

    /// <summary>
    /// 通过曲线名获取曲线
    /// </summary>
    /// <param name="curveName"></param>
    /// <returns></returns>
    public static AnimationCurve GetCurveByName(string curveName)
    {
        if (curveDic.ContainsKey(curveName))
        {
            return curveDic[curveName];
        }

        // Unknown names give null; a found curve is the stored instance, so edits to it show in
        // later lookups.
        return null;
    }


    public static void DisplayAllCurves()
    {
        foreach (var curve in curveDic)
        {
            var kfs = curve.Value.keys;

            for (int i = 0; i < kfs.Length; i++)
            {
                Debug.Log(kfs[i].time + "  " + kfs[i].value + "  " + kfs[i].inTangent + "  " + kfs[i].outTangent);
            }
        }
    }
}
