/*
 * Chooses the CanvasScaler match mode once, in Awake, by comparing the screen's height-to-width
 * ratio with the ratio of the reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 鐣岄潰閫傞厤鑴氭湰銆?
/// </summary>
public class CanvasResolutionFit : MonoBehaviour
{
    /// <summary>
    /// 鐣岄潰閫傞厤鑴氭湰鐨勬彃鍏ヨ妭鐐筓nity鑷姩璋冪敤銆?
    /// </summary>
    private CanvasScaler canvasScaler;

    private void Awake()
    {
        canvasScaler = this.GetComponent<CanvasScaler>();
        //娴嬭瘯璁惧鐨勫垎杈ㄧ巼
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        Vector2 referenceRes = canvasScaler.referenceResolution;
        // A screen taller than the reference matches width (0), and any other screen matches
        // height (1). For example, a 1920x1080 reference has a ratio of 0.5625, and a 1024x768
        // screen has 0.75, so that screen matches width.
        if (screenHeight / screenWidth >= referenceRes.y / referenceRes.x)
        {
            canvasScaler.matchWidthOrHeight = 0f;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1f;
        }
    }
}
