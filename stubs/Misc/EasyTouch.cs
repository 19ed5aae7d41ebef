// Stand-in for the EasyTouch plugin: the cameras it picks through, and the gesture type its handlers take.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public static class EasyTouch
    {
        public static readonly List<Camera> cameras = new List<Camera>();

        public static void AddCamera(Camera cam) { if (!cameras.Contains(cam)) cameras.Add(cam); }
        public static void RemoveCamera(Camera cam) { cameras.Remove(cam); }
    }

    public class Gesture { }
}
