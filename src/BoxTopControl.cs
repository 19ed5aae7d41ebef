using UnityEngine;

//箱子盖  盖面显示AR相机看到的识别图(Water层)  打开时像从图中升起
public class BoxTopControl : MonoBehaviour
{
    public void SetTexture()
    {
        Camera arCamera = NewFarmSceneControl.Instance.ARCamera;
        GameObject obj = new GameObject("TextureCamera");
        obj.transform.SetParent(arCamera.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        Camera texCamera = obj.AddComponent<Camera>();
        texCamera.fieldOfView = arCamera.fieldOfView;
        texCamera.clearFlags = CameraClearFlags.SolidColor;
        texCamera.cullingMask = LayerMask.GetMask("Water");

        RenderTexture renderTex = new RenderTexture(1920, 1080, 0);
        texCamera.targetTexture = renderTex;
        GetComponent<Renderer>().material.mainTexture = renderTex;
    }
}
