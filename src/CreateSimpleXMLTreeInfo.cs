/*
 * Pressing Q writes sample tree data as XML to TreeInfo.xml in the project's Resources folder,
 * overwriting any earlier file.
 */
using UnityEngine;
using System.Xml.Linq;

public class CreateSimpleXMLTreeInfo : MonoBehaviour
{
    private string path;

	void Start ()
    {
        path = Application.dataPath + "/Resources/TreeInfo.xml";
    }
	
	void Update ()
    {
		if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("Save");
            //建立一个文档
            XDocument xdoc = new XDocument();
            //创建主结点
            XElement xele = new XElement("TreeInfo");
            //创建子节点
            for (int i = 0; i < 2; i++)
            {
                XElement xsubele = new XElement("Tree");
                // The loop makes two Tree elements, with IDs 100 and 101 and names Tree0 and
                // Tree1.
                XAttribute xid = new XAttribute("ID", "10" + i);
                XAttribute xName = new XAttribute("Name", "Tree" + i);
                XAttribute xRipeLength = new XAttribute("RipeLength", "60");
                // Timers stores three values joined by underscores as one string.
                XAttribute xTimers = new XAttribute("Timers", "0.1_0.5_1.0");
                xsubele.Add(xid, xName, xRipeLength, xTimers);
                xele.Add(xsubele);
            }
            //将子树添加到主节点
            xdoc.Add(xele);
            //保存
            xdoc.Save(path);
        }
    }
}
