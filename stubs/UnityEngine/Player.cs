// Stands in for the Unity player itself (not a Unity API): the driver the start and the tests use to
// register and boot scenes, run frames of game time, feed the phone's input, pause, resume and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        static Player() { CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

        // Where the log goes: Debug.Log lines as they are, "[warn] "/"[error] " before warnings, errors and exceptions.
        public static Action<string> Log = Console.WriteLine;
        // Each frame after Update, coroutines and Invoke, with Time.deltaTime set.
        public static event Action OnTick;
        internal static void Tick() { if (OnTick != null) Engine.Guard(OnTick); }

        public static void Seed(int seed) => Random.InitState(seed);

        // SceneManager.LoadScene(name) runs the builder to make the scene's objects.
        public static void RegisterScene(string name, Action build)
        {
            Engine.builders[name] = build;
        }
        // Builds that scene now and makes it the active one.
        public static void Boot(string firstScene) => Engine.LoadScene(firstScene);

        public static void Frame() => Engine.Frame();
        // With RealTime (the start's own run) each frame of Run waits until its time has come on the clock, as the
        // Unity player runs them; the tests leave it off and run frames unpaced.
        public static bool RealTime;
        public static void Run(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            int n = (int)Math.Ceiling(seconds / Engine.step - 1e-4);
            for (int i = 1; i <= n; i++)
            {
                var due = TimeSpan.FromSeconds(i * Engine.step) - clock.Elapsed;
                if (RealTime && due > TimeSpan.Zero) System.Threading.Thread.Sleep(due);
                Engine.Frame();
            }
        }

        // Input for the next frame, for that one frame: a touch (and mouse button 0) at the point, a key, a mouse button.
        public static void Touch(Vector2 screenPoint) { Input.Queue(KeyCode.Mouse0, () => Input.Touch(screenPoint)); Input.Queue(KeyCode.Mouse0, Input.Release); }
        public static void Key(KeyCode key) { Input.Queue(key, () => Input.Press(key, true)); Input.Queue(key, () => Input.Press(key, false)); }
        public static void Mouse(int button) => Key(KeyCode.Mouse0 + button);

        // The app goes to the background (OnApplicationPause(true); no frames run) and comes back.
        public static void Pause() => Engine.Pause(true);
        public static void Resume() => Engine.Pause(false);
        // The app closes: OnApplicationQuit, every object destroyed, PlayerPrefs written.
        public static void Quit() => Engine.Quit();

        // A fresh player for the next test: objects, scenes, coroutines, tickers, assets, input and time forgotten
        // (no messages sent), PlayerPrefs read again from FARM_DATA_DIR as it is now.
        public static void Reset()
        {
            OnTick = null;
            Engine.Reset();
            Input.Reset();
            GUI.labels.Clear();
            Resources.cache.Clear();
            AudioSource.played.Clear();
            Physics.Reset();
            PlayerPrefs.Unload();
        }

        // Every live object of the loaded scenes, DontDestroyOnLoad ones too, active or not.
        public static IEnumerable<GameObject> AllObjects() => Engine.LiveObjects().ToList();
        // The GUI.Label texts of the last OnGUI pass.
        public static List<string> GuiLabels => GUI.labels;
    }
}
