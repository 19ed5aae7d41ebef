/*
 * Editor-side tool that saves the curves set in the Inspector to an XML file under the project's
 * Assets folder, in the format AnimationCurveReader parses. A left mouse click stores curve1 and a
 * right click stores curve2; each save rereads the file, replaces the element of the same name and
 * rewrites the whole file.
 */
using UnityEngine;
using System.Xml.Linq;
using System.IO;
using System.Globalization;

public class AnimationCurveWriter : MonoBehaviour
{
    public AnimationCurve curve1;
    public AnimationCurve curve2;

    private string filePath;

    void Start()
    {
        filePath = Application.dataPath + "/Common/AnimationCurveInfos.xml";
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StoreAnimation("curve1", curve1);
        }
        if (Input.GetMouseButtonDown(1))
        {
            StoreAnimation("curve2", curve2);
        }
    }


    /// <summary>
    /// 储存动画
    /// </summary>
    public void StoreAnimation(string animName, AnimationCurve curve)
    {
        XDocument xDoc;
        XElement animRoot;

        FileInfo fi = new FileInfo(filePath);

        if (!fi.Exists)
        {
            xDoc = new XDocument();
            animRoot = new XElement("AnimationInfos");
            xDoc.Add(animRoot);
        }
        else
        {
            xDoc = XDocument.Load(filePath);
            animRoot = xDoc.Element("AnimationInfos");
        }

        //Remove Old Xelement
        var oldEle = animRoot.Element(animName);
        // Removing the old element first keeps one element per name, so the reader's dictionary
        // never gets a duplicate; the new element goes to the end of the root.
        if (oldEle != null)
        {
            Debug.Log("Update Info");
            oldEle.Remove();
        }

        //Create New
        XElement ele = new XElement(animName);

        foreach (var key in curve.keys)
        {
            // Invariant culture and the underscore separator match exactly what the reader splits
            // and parses.
            string keyframe = key.time.ToString(CultureInfo.InvariantCulture) + "_" + key.value.ToString(CultureInfo.InvariantCulture) + "_" + key.inTangent.ToString(CultureInfo.InvariantCulture) + "_" + key.outTangent.ToString(CultureInfo.InvariantCulture);

            XElement eleKey = new XElement("Key");
            XAttribute attrInfo = new XAttribute("Info", keyframe);
            eleKey.Add(attrInfo);
            ele.Add(eleKey);
        }

        animRoot.Add(ele);

        Debug.Log("Store Success");

        xDoc.Save(filePath);
    }

}
