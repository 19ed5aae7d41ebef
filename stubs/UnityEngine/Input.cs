// Stands in for Unity's Input on a phone: touches (finger 0 also drives the mouse, as Unity simulates),
// mouse buttons and keys, fed by the Player and changing only from one frame to the next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        sealed class Finger { public Vector2 pos, prev; public TouchPhase phase; }
        static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        static Touch[] touchList = new Touch[0];
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector2 mouse;
        static readonly List<List<(object channel, Action op)>> queue = new List<List<(object, Action)>>();

        /// <summary>Puts a change in the first coming frame with none yet on the same finger or key.</summary>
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
            var gone = new List<int>();
            foreach (var kv in fingers)
                if (kv.Value.phase == TouchPhase.Ended) gone.Add(kv.Key);
                else { kv.Value.prev = kv.Value.pos; kv.Value.phase = TouchPhase.Stationary; }
            foreach (var k in gone) fingers.Remove(k);
            if (queue.Count > 0)
            {
                var ops = queue[0];
                queue.RemoveAt(0);
                foreach (var (_, op) in ops) op();
            }
            var l = new List<Touch>();
            foreach (var kv in fingers)
                l.Add(new Touch { fingerId = kv.Key, position = kv.Value.pos, deltaPosition = kv.Value.pos - kv.Value.prev, deltaTime = Engine.deltaTime, tapCount = 1, phase = kv.Value.phase });
            touchList = l.ToArray();
        }
        internal static void FingerDown(int id, Vector2 p)
        {
            fingers[id] = new Finger { pos = p, prev = p, phase = TouchPhase.Began };
            if (id == 0) { mouse = p; Press(KeyCode.Mouse0, true); }
        }
        internal static void FingerMove(int id, Vector2 p)
        {
            if (!fingers.TryGetValue(id, out var f)) return;
            f.pos = p;
            if (f.phase != TouchPhase.Began) f.phase = TouchPhase.Moved;
            if (id == 0) mouse = p;
        }
        internal static void FingerUp(int id)
        {
            if (!fingers.TryGetValue(id, out var f)) return;
            f.phase = TouchPhase.Ended;
            if (id == 0) Press(KeyCode.Mouse0, false);
        }
        internal static void Press(KeyCode k, bool press)
        {
            if (press) { if (held.Add(k)) down.Add(k); }
            else if (held.Remove(k)) up.Add(k);
        }
        internal static void Reset()
        {
            fingers.Clear(); held.Clear(); down.Clear(); up.Clear(); queue.Clear();
            touchList = new Touch[0];
            mouse = Vector2.zero;
        }

        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Length) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Key(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Key(name));
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static float GetAxis(string axisName) => 0f;
        public static Vector3 acceleration => new Vector3(0, -1, 0);

        /// <summary>Unity's key names: "a", "1", "space", "escape", "return", "up"... or a KeyCode's name.</summary>
        static KeyCode Key(string name)
        {
            string n = name.ToLowerInvariant();
            if (n.Length == 1 && char.IsLetter(n[0])) return KeyCode.A + (n[0] - 'a');
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n == "enter") n = "return";
            if (Enum.TryParse(n, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
