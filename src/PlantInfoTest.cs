/*
 * Each frame, keeps this UI element over a plant by converting the plant's screen position into
 * canvas units.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlantInfoTest : MonoBehaviour
{
    public GameObject plant;

    private RectTransform tRect;

    public Canvas canvas;
    private CanvasScaler scaler;

    void Start ()
    {
        tRect = transform as RectTransform;
        scaler = canvas.GetComponent<CanvasScaler>();
	}
	
	void Update ()
    {
        //获取宽高比
        float refWidth = scaler.referenceResolution.x;
        float refHeight = scaler.referenceResolution.y;

        // Blends the width and height scales by matchWidthOrHeight. With a 1920x1080 reference on
        // a 960x540 screen and a match of 0.5, the ratio is 0.5.
        float ratio = Screen.width / refWidth * (1 - scaler.matchWidthOrHeight)
                            + Screen.height / refHeight * scaler.matchWidthOrHeight;

        //获取树的世界坐标
        Vector3 point = Camera.main.WorldToScreenPoint(plant.transform.position);
        // Dividing by the ratio turns screen pixels into canvas units.
        Vector2 pos = new Vector2(point.x / ratio, point.y / ratio);
        tRect.anchoredPosition = pos;
	}
}
