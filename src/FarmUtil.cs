/*
 * Reads a PlayerPrefs string, turning a missing or empty value into null.
 */
using UnityEngine;

public class FarmUtil
{

    public static string GetPlayerPrefByKey(string name)
    {
        string pref = PlayerPrefs.GetString(name);
        if (string.IsNullOrEmpty(pref))
        {
            return null;
        }
        return pref;
    }

}
