// Stands in for Unity's Camera (one perspective or orthographic projection shared by every world and
// screen conversion), Light, and the engine side of the UI: Canvas (a root screen-space canvas takes
// the screen's size and place), CanvasGroup and RectTransformUtility.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        Matrix4x4? projSet;

        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { foreach (var c in Engine.cameras) if (c.live && !c.destroyed && c.go.CompareTag("MainCamera")) return c; return null; }
        }
        public static Camera[] allCameras => Engine.cameras.FindAll(c => c.live && !c.destroyed).ToArray();

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelHeight > 0 ? pixelRect.width / pixelRect.height : 1f;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (projSet.HasValue) return projSet.Value;
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
            set => projSet = value;
        }
        public void ResetProjectionMatrix() => projSet = null;
        /// <summary>Camera space looks down -Z, as OpenGL's (and Unity's).</summary>
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = worldToCameraMatrix.MultiplyPoint3x4(p);
            var c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
            float w = Math.Abs(c.w) < 1e-12f ? 1e-12f : c.w;
            return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        /// <summary>The ray through a viewport point from the near plane, unprojecting the same matrices.</summary>
        public Ray ViewportPointToRay(Vector3 v)
        {
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            float x = v.x * 2f - 1f, y = v.y * 2f - 1f;
            Vector3 a = inv.MultiplyPoint(new Vector3(x, y, -1f)), b = inv.MultiplyPoint(new Vector3(x, y, 1f));
            return new Ray(a, b - a);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
        /// <summary>The point at v.z world units in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var ray = ViewportPointToRay(v);
            var fwd = transform.forward;
            float d0 = Vector3.Dot(ray.origin - transform.position, fwd), dd = Vector3.Dot(ray.direction, fwd);
            return ray.GetPoint(Math.Abs(dd) < 1e-9f ? 0f : (v.z - d0) / dd);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public void Render() { }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>A root screen-space canvas is driven as in Unity: its rect is the screen over scaleFactor, at the
    /// screen's centre (overlay, where world units are pixels) or planeDistance before its camera.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        float scale = 1f;
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get => scale; set { scale = Math.Max(value, 1e-6f); Sync(); } }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }

        public bool isRootCanvas
        {
            get
            {
                for (var t = go.tr.parentT; t != null; t = t.parentT) if (t.go.Find(typeof(Canvas)) is Canvas c && c.enabledFlag) return false;
                return true;
            }
        }
        internal bool Drives => go != null && renderMode != RenderMode.WorldSpace && isRootCanvas;

        internal override void EngineEnable() => Sync();
        /// <summary>Done at each frame's start and when enabled or rescaled.</summary>
        internal void Sync()
        {
            if (!Drives || !(go.tr is RectTransform rt)) return;
            rt.aMin = rt.aMax = Vector2.zero;
            rt.size = new Vector2(Screen.width, Screen.height) / scale;
            float world = scale;
            var cam = worldCamera;
            if (renderMode == RenderMode.ScreenSpaceCamera && cam != null)
            {
                var ct = cam.transform;
                rt.position = ct.position + ct.forward * planeDistance;
                rt.rotation = ct.rotation;
                world = (cam.orthographic ? cam.orthographicSize * 2f : 2f * planeDistance * (float)Math.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2f)) / (Screen.height / scale);
            }
            else
            {
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                rt.rotation = Quaternion.identity;
            }
            var ps = rt.parentT != null ? rt.parentT.lossyScale : Vector3.one;
            rt.localScale = new Vector3(world / (ps.x == 0 ? 1 : ps.x), world / (ps.y == 0 ? 1 : ps.y), world / (ps.z == 0 ? 1 : ps.z));
        }
        public static void ForceUpdateCanvases() { foreach (var c in Engine.canvases.ToArray()) if (c.live) c.Sync(); }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the ray through the screen point (straight in, for an overlay with no camera) meets the rect's plane.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            var ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -1e5f), Vector3.forward);
            Vector3 n = rect.rotation * Vector3.back;
            float vd = Vector3.Dot(ray.direction, n);
            if (Math.Abs(vd) < 1e-9f) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(Vector3.Dot(rect.position - ray.origin, n) / vd));
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var l) && rect.rect.Contains(l);
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);
    }
}
