// Stand-in for Vuforia's AR camera base: starts camera and tracker, keeps the world center, runs the trackables-updated callbacks each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public abstract class VuforiaAbstractBehaviour : MonoBehaviour
    {
        public enum WorldCenterMode { FIRST_TARGET, SPECIFIC_TARGET, CAMERA }

        readonly List<Action> trackablesUpdated = new List<Action>();
        public IUnityPlayer UnityPlayer { get; private set; }
        public WorldCenterMode CurrentWorldCenterMode { get; private set; } = WorldCenterMode.FIRST_TARGET;
        public TrackableBehaviour WorldCenter { get; private set; }

        public void SetUnityPlayerImplementation(IUnityPlayer player) { UnityPlayer = player; }
        public void SetWorldCenterMode(WorldCenterMode mode) { CurrentWorldCenterMode = mode; }
        public void SetWorldCenter(TrackableBehaviour target) { WorldCenter = target; }
        public void RegisterTrackablesUpdatedCallback(Action callback) { trackablesUpdated.Add(callback); }
        public void UnregisterTrackablesUpdatedCallback(Action callback) { trackablesUpdated.Remove(callback); }

        protected virtual void Awake()
        {
            CameraDevice.Instance.Init();
            CameraDevice.Instance.Start();
            TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
        }

        // Trackables are updated once per camera frame, so only while the camera runs.
        protected virtual void Update()
        {
            if (!CameraDevice.Instance.IsStarted) return;
            foreach (var callback in trackablesUpdated.ToArray()) callback();
        }

        // Stand-in hook for the start: the camera's pose relative to the world center target (or the world origin).
        public void SetCameraPose(Vector3 position, Quaternion rotation)
        {
            var center = CurrentWorldCenterMode == WorldCenterMode.SPECIFIC_TARGET && WorldCenter ? WorldCenter.transform : null;
            transform.position = center ? center.TransformPoint(position) : position;
            transform.rotation = center ? center.rotation * rotation : rotation;
        }
    }
}
