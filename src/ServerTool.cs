/*
 * Holds the activation server's endpoint URLs and turns a hexadecimal string into an integer key.
 * The base URL comes from the FARM_SERVER_URL environment variable when that variable is set. Each
 * endpoint string is built from the base URL once, when the class is first initialized.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 姹備簩杩涘埗鐢ㄦ瘮杈冪壒娈婄殑鏂规硶
/// </summary>
public static class ServerTool
{
    public static string Url = System.Environment.GetEnvironmentVariable("FARM_SERVER_URL") ?? "http://203.0.113.10:8081/";

    public static string GetProIsActiveUrl = Url + "apiActivateCode/isActivated?";
    public static string GetGoodsIsActiveUrl = Url + "apiActivateCode/isActivatedForGoods?";
    public static string AddGoodsActiveUrl = Url + "apiActivateCode/activateDeviceByGoodsID?";
    public static string AddProActiveUrl = Url + "apiActivateCode/activateDevice?";

    private static Dictionary<string, int> dp;
    #region 瑙ｅ瘑鍜岃В瀵嗙殑涓滆タ
    /// <summary>
    /// Parses a as hex and then applies integer arithmetic. For example, "1F" gives 31, and (62 -
    /// 500) / 12321 truncates to 0, so the result is -1221.
    /// </summary>
    public static int Jie(string a)
    {
        return (getTen(a) * 2 - 500) / 12321 - 1221;
    }

    /// <summary>
    /// Reads the string as hex, case-insensitively, with the most significant character first.
    /// Digits pass through, and A-F map to 10-15. Any other character makes Convert.ToInt32 throw,
    /// and the catch returns 0. Nine or more characters also return 0, because 16^8 is outside the
    /// int range. An empty string returns 0.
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
    #endregion
}
