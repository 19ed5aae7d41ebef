/*
 * Static coroutines that query and update activation state on the remote server; a MonoBehaviour
 * has to run them with StartCoroutine. Each coroutine builds a GET URL from a ServerTool endpoint,
 * waits for the WWW request, decodes the reply into a Hashtable with MiniJSON, and treats
 * resultCode "100" as success. Check results update TempData or FarmStoreInfo. The activation
 * calls also broadcast Event_ActiveSuccess or Event_ActiveFail through EventCenter. The message
 * from the last goods activation is kept in a static field that OnGUI draws on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

public class TheSever : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances. It stays null, so nothing is drawn, until ADDGoodsIsActivite
    /// receives a decodable reply.
    /// </summary>
    private static string infoText;
    private static Dictionary<string, int> dq;

    public TheSever()
    {
        
    }
    #region 閫氳繃鍟嗗搧鐨勬縺娲荤爜鏉ヨ繘琛岀殑婵€娲伙紝娌¤繘琛岃繃瀛愮被浜у搧鐨勬縺娲伙紝涓嶃€€銆? 
    /// <summary>
    /// Asks whether product DataText is activated for a fixed device code. The reply's dataList
    /// must hold at least one object with an isActivated value that bool.Parse accepts.
    /// </summary>
    public static IEnumerator GetProIsActivite(string DataText)
    {
        string id = "123123123";
        using (WWW www = new WWW(ServerTool.GetProIsActiveUrl + "productId=" + DataText + "&deviceCode=" + id))
        {
            yield return www;
            if (www.error == null)
            {
                Debug.Log(www.text);

                var htb = MiniJSON.jsonDecode(www.text) as Hashtable;
                if (htb != null)
                {
                    if (htb.ContainsKey("resultCode"))
                    {
                        // Only dataList[0] is read, and any further entries are ignored.
                        var dataList = htb["dataList"] as ArrayList;

                        var dataListhtb = dataList[0] as Hashtable;
                        if (htb["resultCode"].ToString() == "100" && bool.Parse(dataListhtb["isActivated"].ToString()))
                        {
                            // NowDinosaurNumber is 1-based, so it must lie between 1 and
                            // activeList.Count. The flag is written and saved through
                            // Saveinfo(true) only when it is not already "1", which avoids an
                            // extra PlayerPrefs write.
                            if (TempData.sInstantiate.activeList[TempData.sInstantiate.NowDinosaurNumber - 1] != "1")
                            {
                                TempData.sInstantiate.activeList[TempData.sInstantiate.NowDinosaurNumber - 1] = "1";
                                TempData.sInstantiate.Saveinfo(true);
                            }
                            Debug.Log("该产品已经激活了");
                        }
                        else
                        {
                            Debug.Log(htb["msg"].ToString());
                        }
                    }
                    else
                    {
                        Debug.Log("验证失败，重新激活");
                    }
                }
                else
                {
                    Debug.Log("验证失败，重新激活");
                }
            }
            else
            {
                Debug.Log(www.error);
            }
        }
    }
    #endregion
    //鑾峰彇鍟嗗搧婵€娲荤姸鎬? 閫氳繃鍟嗗搧鐨刬d+璁惧ID
    #region 鑾峰彇鍟嗗搧婵€娲荤姸鎬?
    public static IEnumerator GetGoodsIsActivite()
    {
        // Always checks goods id 4 against this device's FarmData.DeviceID. A positive reply calls
        // FarmStoreInfo.SetActive, and every other outcome only logs a message.
        int goodID = 4;
        string id = FarmData.DeviceID;
        using (WWW www = new WWW(ServerTool.GetGoodsIsActiveUrl + "goodsId=" + goodID + "&deviceCode=" + id))
        {
            yield return www;
            if (www.error == null)
            {
                Debug.Log(www.text);

                var htb = MiniJSON.jsonDecode(www.text) as Hashtable;
                if (htb != null)
                {
                    if (htb.ContainsKey("resultCode"))
                    {
                        var dataList = htb["dataList"] as ArrayList;

                        var dataListhtb = dataList[0] as Hashtable;

                        if (htb["resultCode"].ToString() == "100" && bool.Parse(dataListhtb["isActivated"].ToString()))
                        {
                            FarmStoreInfo.SetActive();
                            Debug.Log("以前的时候就已经激活成功");
                        }
                        else
                        {
                            Debug.Log("贼尴尬。以前的时候。并没有激活");
                        }
                    }
                    else
                    {
                        Debug.Log("以前的时候并没有激活");
                    }
                }
                else
                {
                    Debug.Log("以前的时候并没有激活");
                }
            }
            else
            {
                Debug.Log("以前的时候并没有激活");
            }
        }
    }
    #endregion

    public static IEnumerator ADDGoodsIsActivite(string Goods, string Cdkey)
    {
        string id = FarmData.DeviceID;
        // The typed key is read as hex and transformed by ServerTool.Jie, so the server receives
        // the resulting decimal number rather than the key as entered.
        Cdkey = ServerTool.Jie(Cdkey).ToString();

        using (WWW www = new WWW(ServerTool.AddGoodsActiveUrl + "goodsId=" + Goods + "&deviceCode=" + id + "&cdkey=" + Cdkey))
        {
            yield return www;
            // A network error or an undecodable reply broadcasts Event_ActiveFail and then ends
            // the coroutine with yield break.
            if (www.error != null)
            {
                EventCenter.Broadcast(EGameEvent.Event_ActiveFail);
                Debug.Log("并没有激活");
                yield break;
            }

            Debug.Log(www.text);
            var htb = MiniJSON.jsonDecode(www.text) as Hashtable;
            if (htb == null || !htb.ContainsKey("resultCode"))
            {
                EventCenter.Broadcast(EGameEvent.Event_ActiveFail);
                Debug.Log("并没有激活");
                yield break;
            }

            // Stored before the success test, so OnGUI shows the server's message for failures as
            // well as successes.
            infoText = htb["msg"].ToString();
            // Success needs both resultCode "100" and a msg of exactly "SUCCESS". Anything else is
            // reported as a failure.
            bool success = htb["resultCode"].ToString() == "100" && htb["msg"].ToString() == "SUCCESS";
            if (success)
            {
                FarmStoreInfo.SetActive();
                EventCenter.Broadcast(EGameEvent.Event_ActiveSuccess);
                Debug.Log("已经激活了");
            }
            else
            {
                EventCenter.Broadcast(EGameEvent.Event_ActiveFail);
                Debug.Log("并没有激活");
            }
        }
    }

    /// <summary>
    /// Follows the same flow as ADDGoodsIsActivite, but calls the product endpoint with productId.
    /// It does not update infoText, so the on-screen message keeps the last goods reply.
    /// </summary>
    public static IEnumerator ADDProIsActivite(string productId, string Cdkey)
    {
        string id = FarmData.DeviceID;
        Cdkey = ServerTool.Jie(Cdkey).ToString();

        using (WWW www = new WWW(ServerTool.AddProActiveUrl + "productId=" + productId + "&deviceCode=" + id + "&cdkey=" + Cdkey))
        {
            yield return www;
            if (www.error != null)
            {
                EventCenter.Broadcast(EGameEvent.Event_ActiveFail);
                Debug.Log("并没有激活");
                yield break;
            }

            Debug.Log(www.text);
            var htb = MiniJSON.jsonDecode(www.text) as Hashtable;
            if (htb == null || !htb.ContainsKey("resultCode"))
            {
                EventCenter.Broadcast(EGameEvent.Event_ActiveFail);
                Debug.Log("并没有激活");
                yield break;
            }

            bool success = htb["resultCode"].ToString() == "100" && htb["msg"].ToString() == "SUCCESS";
            if (success)
            {
                FarmStoreInfo.SetActive();
                EventCenter.Broadcast(EGameEvent.Event_ActiveSuccess);
                Debug.Log("已经激活了");
            }
            else
            {
                EventCenter.Broadcast(EGameEvent.Event_ActiveFail);
                Debug.Log("并没有激活");
            }
        }
    }

    public static void GetQRcode(string dataText)
    {
        string tenValue = getTen(dataText).ToString();
    }

    /// <summary>
    /// Reads hex the same way as ServerTool.getTen: A-F map to 10-15, and an invalid character or
    /// nine or more characters make it return 0. For example, "ff" gives 255.
    /// </summary>
    private static int getTen(string getValue)
    {
        char[] vTemp = getValue.ToCharArray();
        int vR = 0;
        try
        {
            for (int i = 0; i < vTemp.Length; i++)
            {
                string vT = vTemp[i].ToString().ToUpper();
                switch (vT)
                {
                    case "A":
                        vT = "10";
                        break;
                    case "B":
                        vT = "11";
                        break;
                    case "C":
                        vT = "12";
                        break;
                    case "D":
                        vT = "13";
                        break;
                    case "E":
                        vT = "14";
                        break;
                    case "F":
                        vT = "15";
                        break;
                    default:
                        break;
                }
                double vP = System.Math.Pow(16, System.Convert.ToDouble(vTemp.Length - i - 1));
                vR += System.Convert.ToInt32(vT) * System.Convert.ToInt32(vP);
            }
        }
        catch (System.Exception e)
        {
            string vM = e.ToString();
            return 0;
        }
        return vR;
    }

    /// <summary>
    /// While infoText is set, draws it in a 500x100 label at the top-left corner on every GUI pass.
    /// </summary>
    private void OnGUI()
    {
        if (infoText != null)
        {
            GUI.Label(new Rect(0f, 0f, 500f, 100f), infoText);
        }
    }
}
