// Stands in for the Unity player itself (not a Unity API): the driver that the start and the tests use
// to register and boot scenes, run frames of game time, feed the phone's input, pause, resume and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        static Player()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Where the game's log lines go (Debug.Log and its kin); stdout by default.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Each frame after Update, coroutines and Invoke, before LateUpdate: for stand-ins run by frames.</summary>
        public static event Action OnTick;
        internal static void Tick() { if (OnTick != null) Engine.Guard(OnTick, null); }

        /// <summary>Seconds of game time a frame (Time.deltaTime); 0.02.</summary>
        public static float Step { get => Engine.step; set => Engine.step = value > 0 ? value : 0.02f; }
        /// <summary>Screen.width and Screen.height; 1920x1080 by default.</summary>
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
        /// <summary>The folder Resources.Load reads; "Resources" beside the built program by default.</summary>
        public static string ResourcesPath { get => Resources.root; set { Resources.root = value; Resources.ClearCache(); } }
        /// <summary>Application.platform; Android, as on the phone.</summary>
        public static RuntimePlatform Platform { get => Application.plat; set => Application.plat = value; }
        /// <summary>Names a user layer (8-31), as the project's settings would.</summary>
        public static void SetLayerName(int layer, string name) => LayerMask.SetName(layer, name);

        /// <summary>Registers a scene: SceneManager.LoadScene(name) runs the builder to make its objects.
        /// Build indexes follow the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!Engine.builders.ContainsKey(name)) Engine.buildOrder.Add(name);
            Engine.builders[name] = build;
        }
        /// <summary>Loads the first scene now, as the player does on start.</summary>
        public static void Boot(string scene) => Engine.LoadScene(scene, SceneManagement.LoadSceneMode.Single);
        /// <summary>Makes objects as a scene load does: Awake and OnEnable come once all of them exist.</summary>
        public static void Build(Action build) => Engine.Build(null, build);

        public static void Frame() => Engine.Frame();
        /// <summary>Runs frames until at least that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / Engine.step - 1e-4); n > 0; n--) Engine.Frame();
        }

        // Input: each call acts from the next frame on.
        /// <summary>A tap: the finger goes down in the next frame and up in the one after; finger 0 also drives the mouse.</summary>
        public static void Touch(Vector2 screenPoint, int finger = 0) { TouchDown(screenPoint, finger); TouchUp(finger); }
        public static void TouchDown(Vector2 screenPoint, int finger = 0) => Input.Queue(("f", finger), () => Input.FingerDown(finger, screenPoint));
        public static void TouchMove(Vector2 screenPoint, int finger = 0) => Input.Queue(("f", finger), () => Input.FingerMove(finger, screenPoint));
        public static void TouchUp(int finger = 0) => Input.Queue(("f", finger), () => Input.FingerUp(finger));
        /// <summary>A key pressed for one frame.</summary>
        public static void Key(KeyCode key)
        {
            Input.Queue(key, () => Input.Press(key, true));
            Input.Queue(key, () => Input.Press(key, false));
        }
        /// <summary>A mouse button pressed for one frame, where the mouse is.</summary>
        public static void Mouse(int button) => Key(KeyCode.Mouse0 + button);
        public static Vector2 MousePosition { get => Input.mouse; set => Input.mouse = value; }

        public static bool Paused => Engine.paused;
        public static bool HasQuit => Engine.quit;
        /// <summary>The app goes to the background: OnApplicationFocus(false), OnApplicationPause(true); no frames run.</summary>
        public static void Pause() => Engine.Pause(true);
        public static void Resume() => Engine.Pause(false);
        /// <summary>The app closes: OnApplicationQuit, every object destroyed, PlayerPrefs written.</summary>
        public static void Quit() => Engine.Quit();

        /// <summary>A fresh player: every object, scene, asset, coroutine and input forgotten without messages,
        /// time back at 0, PlayerPrefs read again (from FARM_DATA_DIR as it is now). Log, OnTick and settings stay.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            GUI.labels.Clear();
            Resources.ClearCache();
            Physics.Reset();
            AudioSource.played.Clear();
            PlayerPrefs.Unload();
        }

        /// <summary>Every live object of the loaded scenes (DontDestroyOnLoad ones too), active or not.</summary>
        public static IEnumerable<GameObject> AllObjects() => Engine.LiveObjects().ToList();
        /// <summary>The texts GUI.Label showed in the last frame's OnGUI.</summary>
        public static IEnumerable<string> GuiLabels => GUI.labels.ToArray();
    }
}
