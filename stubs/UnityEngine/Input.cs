// Stands in for Unity's Input on the phone: a touch (also mouse button 0, as Unity simulates it), mouse
// buttons and keys, fed by the Player and changing only from one frame to the next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static Touch[] touchList = new Touch[0];
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Vector2 mouse;
        static readonly List<List<(object channel, Action op)>> queue = new List<List<(object, Action)>>();

        // Puts a change in the first coming frame with none yet on the same key.
        internal static void Queue(object channel, Action op)
        {
            int i = 0;
            while (i < queue.Count && queue[i].Exists(e => Equals(e.channel, channel))) i++;
            while (queue.Count <= i) queue.Add(new List<(object, Action)>());
            queue[i].Add((channel, op));
        }
        internal static void NextFrame()
        {
            down.Clear(); up.Clear();
            if (touchList.Length > 0 && touchList[0].phase == TouchPhase.Began) touchList[0].phase = TouchPhase.Stationary;
            if (queue.Count == 0) return;
            var ops = queue[0];
            queue.RemoveAt(0);
            foreach (var (_, op) in ops) op();
        }
        internal static void Touch(Vector2 p)
        {
            mouse = p;
            touchList = new[] { new Touch { position = p, phase = TouchPhase.Began } };
            Press(KeyCode.Mouse0, true);
        }
        internal static void Release() { touchList = new Touch[0]; Press(KeyCode.Mouse0, false); }
        internal static void Press(KeyCode k, bool press)
        {
            if (press) { if (held.Add(k)) down.Add(k); }
            else if (held.Remove(k)) up.Add(k);
        }
        internal static void Reset()
        {
            touchList = new Touch[0]; held.Clear(); down.Clear(); up.Clear(); queue.Clear();
            mouse = Vector2.zero;
        }

        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < touchList.Length ? touchList[index] : throw new ArgumentException("Index out of bounds.");
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }
}
