using System.Collections;
using UnityEngine;

//安卓工具  截屏后调用系统分享
public class AndroidTool : Singleton<AndroidTool>
{
    private const string shotName = "share.png";

    public void share()
    {
        EngineDriver.Instance.StartCoroutine(ShareScreenShot());
    }

    private IEnumerator ShareScreenShot()
    {
        //截屏保存在 persistentDataPath 下  帧末写出
        Application.CaptureScreenshot(shotName);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);

        string path = Application.persistentDataPath + "/" + shotName;

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        intent.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Share");
        currentActivity.Call("startActivity", chooser);
    }
}
