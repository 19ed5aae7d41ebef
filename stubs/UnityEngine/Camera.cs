// Stands in for Unity's Camera (one perspective projection for every world/screen conversion) and the engine
// side of the UI: Canvas and CanvasGroup.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }

        // The first enabled, active camera tagged MainCamera.
        public static Camera main => Engine.cameras.Find(c => c.live && !c.destroyed && c.go.CompareTag("MainCamera"));
        public Matrix4x4 projectionMatrix => Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, nearClipPlane, farClipPlane);
        // Camera space looks down -Z, as Unity's.
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;

        // z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = worldToCameraMatrix.MultiplyPoint3x4(p);
            var c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
            float w = Math.Abs(c.w) < 1e-12f ? 1e-12f : c.w;
            return new Vector3((c.x / w + 1f) * 0.5f * Screen.width, (c.y / w + 1f) * 0.5f * Screen.height, -v.z);
        }
        // From the near plane, by unprojecting the same matrices.
        public Ray ScreenPointToRay(Vector3 s)
        {
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            float x = s.x / Screen.width * 2f - 1f, y = s.y / Screen.height * 2f - 1f;
            Vector3 a = inv.MultiplyPoint(new Vector3(x, y, -1f)), b = inv.MultiplyPoint(new Vector3(x, y, 1f));
            return new Ray(a, b - a);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
