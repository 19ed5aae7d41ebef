/*
 * Process-wide store for goods activation flags and a per-item activation list, persisted in
 * PlayerPrefs. GoodsName and IsActive are parallel lists indexed by goods position, and CurGoodsId
 * selects the current goods. activeList holds one "0" or "1" string per sub-item. Saveinfo writes
 * the "GoodsName" and "ActiveState" keys, and LoadInfo reads them back into the same lists,
 * matching goods entries by position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class TempData
{
    /// <summary>
    /// Created eagerly, so sInstantiate normally returns this instance; the null check rebuilds it
    /// only if the field has been cleared.
    /// </summary>
    private static TempData tempAllTempData = new TempData();
    public List<string> GoodsName;
    public string divicesId;
    /// <summary>
    /// 鐧昏涓嶄簡鎭愰緳袈樼殑澶辫触锛岄噸鏂版彁鍗囦簡鑻辰鑰佺ò鐢ㄦ埛鐨勪綋楠?
    /// </summary>
    public int NowDinosaurNumber;
    /// <summary>
    /// Returns false only when Unity reports no network reachability. The setter discards any value
    /// assigned to it.
    /// </summary>
    public bool haveNet
    {
        get
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            return true;
        }
        set { }
    }

    public List<bool> IsActive;
    /// <summary>
    /// 鐪熸鐨勬縺娲荤姸鎬?
    /// </summary>
    public List<string> activeList;
    public int CurGoodsId;

    private List<string> GoodsNameList;
    private string theRootPath;

    public string rootPath
    {
        get
        {
            // The constructor sets the field to empty, so the first read fills it with
            // Application.persistentDataPath and later reads reuse that value. The setter ignores
            // values.
            if (theRootPath == string.Empty)
            {
                theRootPath = Application.persistentDataPath;
            }
            return theRootPath;
        }
        set { }
    }

    public static TempData sInstantiate
    {
        get
        {
            if (tempAllTempData == null)
            {
                tempAllTempData = new TempData();
            }
            return tempAllTempData;
        }

    }

    public TempData()
    {
        GoodsName = new List<string>() { "QQDinosaur", "muchang", "QQZodiac", "QQCock" };
        divicesId = string.Empty;
         IsActive= new List<bool>() { false, false, false, false};
        //閿佸ご浠ｈ〃鐨勬槸璇ラ殑鎭愰緳鐨勬縺娲荤姸鎬侊紝0鎴栬€?
         activeList = new List<string>() { "0", "0", "0", "0", "0", "0" };
        theRootPath = string.Empty;
    }

    /// <summary>
    /// 姣忔淇濆瓨鎭愰緳鐨勮嚜宸辩殑淇℃伅.
    /// </summary>
    public void Saveinfo()
    {
        // Writes only the current goods entry, for example "muchang_1,", and replaces any list
        // written by Saveinfo(bool). LoadInfo then checks this single entry against GoodsName[0].
        PlayerPrefs.SetString("GoodsName", GoodsName[CurGoodsId] + (IsActive[CurGoodsId] ? "_1," : "_0,"));
        string curActive = string.Empty;
        // Only QQDinosaur has sub-item state. For any other goods, ActiveState is saved as an
        // empty string.
        if (GoodsName[CurGoodsId] == "QQDinosaur")
        {
            // Each value is followed by '_' unless the list has exactly two entries, and the last
            // character is cut off afterwards. Six "0" values therefore store "0_0_0_0_0_0".
            for (int i = 0, j = activeList.Count; i < j; i++)
            {
                curActive += activeList[i];

                if (j - 1 == 1)
                {

                    continue;
                }
                else
                {
                    curActive += "_";
                }
            }
        }
        if (curActive.Length > 0)
        {
            curActive = curActive.Substring(0, curActive.Length - 1);
        }

        PlayerPrefs.SetString("ActiveState", curActive);

        PlayerPrefs.Save();
        Debug.Log("Save ActiveState Over!");
    }

    /// <summary>
    /// 姝ゆ柟娉曞彧鍚堟垚淇濆瓨杩囦汉浜｜鐨勪俊鎭€?
    /// </summary>
    /// <param name="IsOver"></param>
    public void Saveinfo(bool IsOver)
    {
        //閿佸ご鐨勭姸鎬? 姣忎釜鍟嗗搧鐨勬縺娲荤姸鎬?
        string curGoodsActive = string.Empty;
        // Builds an entry for every goods, giving for example
        // "QQDinosaur_0,muchang_1,QQZodiac_0,QQCock_0" once the trailing comma is dropped.
        // IsActive needs at least as many entries as GoodsName.
        for (int i = 0, j = GoodsName.Count; i < j; i++)
        {
            curGoodsActive += GoodsName[i] + (IsActive[i] ? "_1," : "_0,");
        }
        curGoodsActive = curGoodsActive.Substring(0, curGoodsActive.Length - 1);
        Debug.Log(curGoodsActive);
        PlayerPrefs.SetString("GoodsName", curGoodsActive);
        string curActive = string.Empty;
        if (GoodsName[CurGoodsId] == "QQDinosaur")
        {
            for (int i = 0, j = activeList.Count; i < j; i++)
            {
                curActive += activeList[i];

                if (j - 1 == 1)
                {

                    continue;
                }
                else
                {
                    curActive += "_";
                }
            }
            curActive = curActive.Substring(0, curActive.Length - 1);

        }
        else
        {
            Debug.Log(GoodsName[CurGoodsId]);
        }

        PlayerPrefs.SetString("ActiveState", curActive);
        PlayerPrefs.Save();
        Debug.Log("Save ActiveState Over!");
    }

    /// <summary>
    /// 姣忔淇濆瓨鎭愰緳鐨勮嚜宸辩殑淇℃伅.
    /// </summary>
    public void LoadInfo()
    {
        Debug.Log("当前的商品数：" + GoodsName.Count);
        if (PlayerPrefs.HasKey("GoodsName"))
        {
            // Entries are matched to GoodsName by position, not by name. If the stored name at an
            // index differs from GoodsName at that index, the flag is set to false instead of
            // being loaded.
            GoodsNameList = PlayerPrefs.GetString("GoodsName").Split(',').ToList();
            for (int i = 0, j = GoodsNameList.Count; i < j; i++)
            {
                string[] vInfo = GoodsNameList[i].Split('_');
                if (vInfo[0] != GoodsName[i])
                {
                    Debug.Log(vInfo[0]);
                    IsActive[i] = false;
                }
                else
                {
                    IsActive[i] = vInfo[1] == "1" ? true : false;
                }

            }
            Debug.Log("当前的商品为：" + GoodsName[CurGoodsId]);
            Debug.Log(GoodsName[CurGoodsId] + "的激活状态为：" + PlayerPrefs.GetString("GoodsName"));

        }


        // Sub-item state is restored only when the goods at index 0 is current. Otherwise, or when
        // the key is missing or empty, activeList is reset to six "0" values.
        if (PlayerPrefs.HasKey("ActiveState") && (!string.IsNullOrEmpty(PlayerPrefs.GetString("ActiveState"))) && CurGoodsId == 0)
        {
            string c = string.Empty;
            c = PlayerPrefs.GetString("ActiveState");
            Debug.Log(c);
            string[] d = c.Split('_');
            // The list is cleared before it is refilled, so it ends up with as many entries as the
            // saved string has '_'-separated parts.
            activeList.Clear();
            for (int i = 0, j = d.Length; i < j; i++)
            {
                activeList.Add(d[i]);
            }
            Debug.Log("当前的子类数量为：" + activeList.Count);
        }
        else
        {
            Debug.Log("当前商品没有子类产品");
            this.activeList = new List<string>() { "0", "0", "0", "0", "0", "0" };
        }


        PlayerPrefs.Save();

        Debug.Log("Load ActiveState Over!");
    }
}
