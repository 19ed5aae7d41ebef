/*
 * Builds file paths and URLs for bundled and downloaded resources according to the running
 * platform. GetPlatformName maps the platform to a folder name that PlatformStreamingAssetsPath
 * appends, PlatformStreamingAssetsPathWWW turns that path into a URL with the scheme each platform
 * needs, and GetAssetPathWWW chooses between an updated copy under the persistent data folder and
 * the bundled copy. GetTimeStringNow is a separate helper for compact timestamps.
 */
using UnityEngine;
using System.IO;
using System;

public static class GlobalPathManager
{
    /// <summary>
    /// 编辑器环境下Resources路径
    /// </summary>
    public static string RESOURCES_PATH_EDITOR = "/../../RuntimeResource/Resources/";

    /// <summary>
    /// 持久化目录下更新资源目录
    /// </summary>
    public static string ASSETS_UPDATE_PATH = "/QQLong/";

    /// <summary>
    /// ASSETS_RESOURCES_SUB_PATH
    /// </summary>
    public static string ASSETS_RESOURCES_SUB_PATH = "/resources/";

    /// <summary>
    /// 获取当前所在平台名字
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformName()
    {
        return GetPlatformForAssetBundles(Application.platform);
    }

    private static string GetPlatformForAssetBundles(RuntimePlatform platform)

    {
        // Desktop players and editors on both OSX and Windows share the "Windows" folder; any
        // unlisted platform returns null, which becomes an empty segment when concatenated into a
        // path.
        switch (platform)

        {
            case RuntimePlatform.Android:

                return "Android";

            case RuntimePlatform.IPhonePlayer:

                return "IOS";

            case RuntimePlatform.WebGLPlayer:

                return "WebGL";

            case RuntimePlatform.OSXWebPlayer:

            case RuntimePlatform.WindowsWebPlayer:

                return "WebPlayer";

            case RuntimePlatform.OSXPlayer:

            case RuntimePlatform.WindowsPlayer:

            case RuntimePlatform.OSXEditor:

            case RuntimePlatform.WindowsEditor:

                return "Windows";

            default:

                return null;

        }

    }

    public static string GetTimeStringNow()
    {
        DateTime dt = DateTime.Now;

        // Builds year, month, day, hour, minute and second in local time with no separators; every
        // part after the year is zero-padded to two digits, giving 14 characters for a four-digit
        // year.
        string tRet = dt.Year.ToString();
        tRet += dt.Month.ToString("D2");
        tRet += dt.Day.ToString("D2");
        tRet += dt.Hour.ToString("D2");
        tRet += dt.Minute.ToString("D2");
        tRet += dt.Second.ToString("D2");

        return tRet;
    }

    /// <summary>
    ///  平台Streaming路径(工程目录)
    /// </summary>
    public static string PlatformStreamingAssetsPath
    {
        get
        {
            // Both the OSX editor and the OSX player read from a folder two levels above Assets,
            // reached through RESOURCES_PATH_EDITOR, instead of StreamingAssets.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                return Application.dataPath + RESOURCES_PATH_EDITOR + GetPlatformName();
            }
            if (Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                return Application.streamingAssetsPath;
            }
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                return Application.dataPath + RESOURCES_PATH_EDITOR + GetPlatformName();
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.dataPath + "/Raw";
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android the data path is the package file, and "!/assets/" addresses the
                // streaming assets inside it.
                return Application.dataPath + "!/assets/" + GetPlatformName();
            }
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Only the Windows editor branch ends with a slash; unlisted platforms get an
                // empty string.
                return Application.dataPath + "/StreamingAssets/" + GetPlatformName() + "/";
            }
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return Application.dataPath + "/StreamingAssets";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// 平台Streaming路径(工程目录 WWW访问用)
    /// </summary>
    public static string PlatformStreamingAssetsPathWWW
    {
        get
        {
            string header = "file://";

            // Backslashes from Windows paths become forward slashes so the result is usable as a
            // URL path.
            string tempStreamingAssetsPath = PlatformStreamingAssetsPath.Replace(@"\", "/");

            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:

                    break;
                case RuntimePlatform.Android:

                    // Android reads through the jar scheme because its files sit inside the
                    // package; iOS and every other platform keep the plain file scheme.
                    header = "jar:file:///";
                    
                    break;
                default:
                    break;
            }

            return header + tempStreamingAssetsPath;
        }
    }

    /// <summary>
    /// 平台Persistent路径(写入路径,概念上来讲，该目录是可读写的) 
    /// </summary>
    public static string PlatformPersistentDataPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// 获取资源访问路径(已处理文件存放路径问题,使用此方法WWW可正常打开数据)
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string GetAssetPathWWW(string fileName)
    {
        // 首先检查资源是否已经更新

        string persistFilePath = PlatformPersistentDataPath + GlobalPathManager.ASSETS_UPDATE_PATH + fileName;
        // A downloaded copy under persistentDataPath plus ASSETS_UPDATE_PATH takes priority over
        // the bundled one; the editor gets a three-slash file prefix, other platforms two.
        if (File.Exists(persistFilePath))
        {
            persistFilePath = (Application.isEditor ? "file:///" : "file://") + persistFilePath;
        }
        else // 更新的资源不存在,使用外部默认初始资源
        {
            string filePathSub = "/";

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    filePathSub = "/";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    // On iOS the lookup inserts ASSETS_RESOURCES_SUB_PATH under the streaming
                    // path; Android and the rest look directly below it.
                    filePathSub = GlobalPathManager.ASSETS_RESOURCES_SUB_PATH;
                    break;
                default:
                    break;
            }
            persistFilePath = PlatformStreamingAssetsPathWWW + filePathSub + fileName;
        }
        return persistFilePath;
    }

}
