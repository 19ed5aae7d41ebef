/*
 * Scans camera frames for a QR code by hooking Vuforia's trackables-updated callback, passing each
 * frame's RGB bytes to a ZXing reader inside Loom.RunAsync, and raising e_QRScanFinished with the
 * decoded text. The flag start means scanning is wanted, decoding means a decode is in flight, and
 * hasResult hands a finished result back to the callback. Init must run first. Release undoes the
 * registration and also runs when Event_ActiveSuccess fires. ReStart re-initialises if needed and
 * resumes scanning after a result.
 */
using UnityEngine;
using System;
using ZXing;
using Vuforia;
	public static class QRCodeScanControl
	{
		//扫描完成事件
        public static event QRScanFinished e_QRScanFinished;

        private static VuforiaBehaviour vuforia = null;

        private static Image captureImage;

        private static Image.PIXEL_FORMAT m_PixelFormat;

        private static byte[] imageBytes;

        private static BarcodeReader barcodeReader;

        public delegate void QRScanFinished(string str);

        private static bool init;
        private static bool decoding;
        private static bool start;

        private static bool hasResult;
        private static string resultStr;

        public static void Init()
        {
            // Init needs a VuforiaBehaviour in the scene, because the next line registers on it
            // straight away.
            vuforia = (VuforiaBehaviour)UnityEngine.Object.FindObjectOfType(typeof(VuforiaBehaviour));
            vuforia.RegisterTrackablesUpdatedCallback(DecodeUpdate);


            m_PixelFormat = Image.PIXEL_FORMAT.RGB888;
            // RGB888 is requested so that GetCameraImage returns 3 bytes per pixel, which matches
            // the RGB24 format given to the decoder.
            CameraDevice.Instance.SetFrameFormat(m_PixelFormat, true);
            barcodeReader = new BarcodeReader();
            start = true;
            init = true;

            EventCenter.AddListener(EGameEvent.Event_ActiveSuccess, Release);
        }
        public static void Release()
        {
            vuforia.UnregisterTrackablesUpdatedCallback(DecodeUpdate);
            vuforia = null;
            captureImage = null;
            imageBytes = null;
            barcodeReader = null;
            init = false;

            EventCenter.RemoveListener(EGameEvent.Event_ActiveSuccess , Release);
        }

        public static void ReStart()
        {
            // While scanning is active this does nothing. After a result, start is false, so this
            // resumes scanning and clears the leftover flags.
            if (start) return;
            if (!init) Init();
            start = true;
            decoding = false;
            hasResult = false;
        }

        private static void DecodeUpdate()
        {
    
            if (start && !decoding)
            {
                captureImage = CameraDevice.Instance.GetCameraImage(m_PixelFormat);
                // With no valid frame yet, decoding stays false and the next callback tries again.
                if (captureImage == null || !captureImage.IsValid()) return;

                // This is set before the decode is handed off, so later callbacks do not start a
                // second decode on another frame while one is running.
                decoding = true;
                var W = captureImage.Width;
                var H = captureImage.Height;
                imageBytes = captureImage.Pixels;

                Loom.RunAsync(() =>
                {
                    var result = barcodeReader.Decode(imageBytes, W, H, RGBLuminanceSource.BitmapFormat.RGB24);
                    if (result != null)
                    {
                        resultStr = result.Text;
                        // On success, start and decoding both stay in the scanning-stopped state,
                        // so no new frame is taken until ReStart resets them.
                        start = false;
                        hasResult = true;
                    }
                    else
                    {
                        // A frame with no code frees the scanner for the next frame.
                        decoding = false;
                    }
                });
            }
            // The result flag is checked on the callback rather than inside the decode work, so
            // the event is raised from Vuforia's update, on the same or a later callback.
            if (hasResult)
            {
                hasResult = false;
                if (e_QRScanFinished != null)
                {
                    e_QRScanFinished(resultStr);
                }
            }
        }
	}
