// Stand-in for Vuforia's TrackerManager and its trackers, which only record whether they run.
using System;
using System.Collections.Generic;

namespace Vuforia
{
    public abstract class Tracker
    {
        public bool IsActive { get; private set; }
        public bool Start() { IsActive = true; return true; }
        public void Stop() { IsActive = false; }
    }

    public class ObjectTracker : Tracker { }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();

        readonly Dictionary<Type, Tracker> trackers = new Dictionary<Type, Tracker>();

        public T GetTracker<T>() where T : Tracker, new()
        {
            if (!trackers.TryGetValue(typeof(T), out var tracker)) trackers[typeof(T)] = tracker = new T();
            return (T)tracker;
        }
    }
}
