// Stand-in for Vuforia's CameraDevice and camera Image: the phone camera, fed frames by the start.
using System.Collections.Generic;

namespace Vuforia
{
    public class Image
    {
        public enum PIXEL_FORMAT { UNKNOWN_FORMAT, RGB888 }

        public PIXEL_FORMAT PixelFormat;
        public int Width, Height, Stride;
        public byte[] Pixels;

        public bool IsValid() => Pixels != null && Width > 0 && Height > 0 && Pixels.Length >= Stride * Height;
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        readonly HashSet<Image.PIXEL_FORMAT> formats = new HashSet<Image.PIXEL_FORMAT>();
        Image image;
        public bool IsInitialized { get; private set; }
        public bool IsStarted { get; private set; }
        public FocusMode CurrentFocusMode { get; private set; }

        public bool Init() { IsInitialized = true; return true; }
        public bool Start() { if (!IsInitialized) return false; IsStarted = true; return true; }
        public bool Stop() { bool was = IsStarted; IsStarted = false; return was; }

        public bool Deinit()
        {
            Stop();
            IsInitialized = false;
            formats.Clear();
            image = null;
            CurrentFocusMode = FocusMode.FOCUS_MODE_NORMAL;
            return true;
        }

        public bool SetFocusMode(FocusMode mode) { CurrentFocusMode = mode; return true; }

        public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
        {
            if (enabled) formats.Add(format); else formats.Remove(format);
            return true;
        }

        public Image GetCameraImage(Image.PIXEL_FORMAT format)
        {
            return IsStarted && formats.Contains(format) && image != null && image.PixelFormat == format ? image : null;
        }

        // Stand-in hook for the start: the camera's next image, 3 bytes a pixel, rows top to bottom.
        public void SetCameraImage(int width, int height, byte[] rgb888)
        {
            image = new Image { PixelFormat = Image.PIXEL_FORMAT.RGB888, Width = width, Height = height, Stride = width * 3, Pixels = rgb888 };
        }
    }
}
