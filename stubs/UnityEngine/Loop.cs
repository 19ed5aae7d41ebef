// The engine's frame (no Unity API of its own): a fixed step of game time, then FixedUpdate and
// physics, Start, Update, coroutines and Invoke, LateUpdate, OnGUI, end-of-frame coroutines,
// destruction and scene loads, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public int handle, buildIndex;
        public string name;
        public bool loaded;
        static int nextHandle;
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; handle = ++nextHandle; loaded = true; }
    }

    internal static partial class Engine
    {
        internal static float step = 0.02f, timeScale = 1f;
        internal static double now, unscaledNow, levelLoadTime;
        internal static float deltaTime = 0.02f;
        internal static int frame;
        internal static bool paused, quit, quitRequested;

        // ---- coroutines ----
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        enum Phase { Fixed, Update, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines) if (co.owner == mb && !co.done && which(co)) co.done = true;
        }
        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is Coroutine inner && inner.done) continue;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = frame;
                if (y is WaitForSeconds w) co.until = now + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var other in coroutines.ToArray())
                if (!other.done && other.wait == co && !other.owner.destroyed && other.owner.go.activeInHierarchy) Step(other);
        }
        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed && frame > co.waitFrame;
                case Coroutine c: return c.done;
                default:
                    if (phase != Phase.Update || frame <= co.waitFrame) return false;
                    switch (co.wait)
                    {
                        case WaitForSeconds _: return now >= co.until - 1e-6;
                        case AsyncOperation op: return op.isDone;
                        case CustomYieldInstruction cy:
                            try { return !cy.keepWaiting; }
                            catch (Exception e) { Debug.LogException(e, co.owner); co.done = true; return false; }
                        default: return true;
                    }
            }
        }
        static void RunCoroutines(Phase phase)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        // ---- Invoke ----
        internal sealed class Invocation { public MonoBehaviour mb; public string name; public double at; public float rate; public int frame; public bool dead; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate) =>
            invokes.Add(new Invocation { mb = mb, name = name, at = now + Math.Max(0f, delay), rate = rate, frame = frame });
        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (var i in invokes) if (i.mb == mb && (name == null || i.name == name)) i.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Exists(i => !i.dead && i.mb == mb && (name == null || i.name == name));
        static void RunInvokes()
        {
            int n = invokes.Count;
            for (int k = 0; k < n; k++)
            {
                var i = invokes[k];
                if (i.dead) continue;
                if (i.mb.destroyed) { i.dead = true; continue; }
                if (frame <= i.frame || now < i.at - 1e-6) continue;
                if (i.rate > 0) i.at += i.rate; else i.dead = true;
                var m = Messages.Find(i.mb.GetType(), i.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.mb, new Messages.Msg { m = m, n = 0 });
            }
        }

        // ---- scenes ----
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> buildOrder = new List<string>();
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene = new SceneData("Untitled", -1), ddolScene = new SceneData("DontDestroyOnLoad", -1), creationScene;
        sealed class SceneRequest { public string name; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly List<SceneRequest> sceneRequests = new List<SceneRequest>();

        static Engine() { loadedScenes.Add(activeScene); }

        internal static string SceneName(int buildIndex) => buildIndex >= 0 && buildIndex < buildOrder.Count ? buildOrder[buildIndex] : null;
        internal static AsyncOperation RequestScene(string name, LoadSceneMode mode, bool async)
        {
            if (name == null || !builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var r = new SceneRequest { name = name, mode = mode, op = async ? new AsyncOperation() : null };
            sceneRequests.Add(r);
            return r.op;
        }
        static void RunSceneRequests()
        {
            for (int i = 0; i < sceneRequests.Count;)
            {
                var r = sceneRequests[i];
                if (r.op != null)
                {
                    r.op.progressValue = Math.Max(r.op.progressValue, 0.9f);
                    if (!r.op.allowSceneActivation) { i++; continue; }
                }
                sceneRequests.RemoveAt(i);
                LoadScene(r.name, r.mode);
                r.op?.Complete();
            }
        }
        /// <summary>Unloads the open scenes (but what is kept with DontDestroyOnLoad) and builds the named one.</summary>
        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var build)) { RequestScene(name, mode, false); return; }
            var prev = activeScene;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in objects.ToArray())
                    if (!g.destroyed && g.tr.parentT == null && g.sceneData != ddolScene) DestroyNow(g, false);
                foreach (var s in loadedScenes.ToArray())
                {
                    s.loaded = false;
                    Guard(() => SceneManager.sceneUnloaded?.Invoke(new Scene(s)), null);
                }
                loadedScenes.Clear();
            }
            var sd = new SceneData(name, buildOrder.IndexOf(name));
            loadedScenes.Add(sd);
            if (mode == LoadSceneMode.Single) { activeScene = sd; levelLoadTime = now; }
            Build(sd, build);
            Guard(() => SceneManager.sceneLoaded?.Invoke(new Scene(sd), mode), null);
            if (mode == LoadSceneMode.Single) Guard(() => SceneManager.activeSceneChanged?.Invoke(new Scene(prev), new Scene(sd)), null);
        }
        /// <summary>Runs a builder with waking held back, so Awake and OnEnable come once all its objects exist.</summary>
        internal static void Build(SceneData into, Action build)
        {
            var before = creationScene;
            creationScene = into;
            Suspend();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                creationScene = before;
                Resume();
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            if (quit || paused) return;
            frame++;
            deltaTime = step * timeScale;
            now += deltaTime;
            unscaledNow += step;
            WWW.ResolvePending();
            Input.NextFrame();
            foreach (var c in canvases.ToArray()) if (c.live) c.Sync();
            StartPass();
            ForEach(m => m.FixedUpdate);
            Physics.Simulate(deltaTime);
            RunCoroutines(Phase.Fixed);
            StartPass();
            ForEach(m => m.Update);
            RunCoroutines(Phase.Update);
            RunInvokes();
            Player.Tick();
            StartPass();
            ForEach(m => m.LateUpdate);
            GUI.labels.Clear();
            ForEach(m => m.OnGUI);
            RunCoroutines(Phase.EndOfFrame);
            DestroyDue();
            RunSceneRequests();
            if (quitRequested) Quit();
            Compact();
        }
        static void StartPass()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, mb.M.Start);
                }
            }
        }
        static void ForEach(Func<Messages, Messages.Msg> pick)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (!mb.live || !mb.started || mb.destroyed) continue;
                var msg = pick(mb.M);
                if (msg != null) Call(mb, msg);
            }
        }

        internal static void Pause(bool p)
        {
            if (paused == p || quit) return;
            if (p)
            {
                Broadcast(m => m.OnApplicationFocus, false);
                Broadcast(m => m.OnApplicationPause, true);
                PlayerPrefs.Save();
                paused = true;
            }
            else
            {
                paused = false;
                Broadcast(m => m.OnApplicationPause, false);
                Broadcast(m => m.OnApplicationFocus, true);
            }
        }
        /// <summary>OnApplicationQuit to the scripts of active objects, then every object goes, then PlayerPrefs are written.</summary>
        internal static void Quit()
        {
            if (quit) return;
            quitRequested = false;
            Broadcast(m => m.OnApplicationQuit, null);
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.tr.parentT == null) DestroyNow(g, false);
            PlayerPrefs.Save();
            quit = true;
        }

        internal static void Reset()
        {
            ForgetAll();
            builders.Clear(); buildOrder.Clear(); loadedScenes.Clear(); sceneRequests.Clear();
            activeScene = new SceneData("Untitled", -1);
            ddolScene = new SceneData("DontDestroyOnLoad", -1);
            creationScene = null;
            loadedScenes.Add(activeScene);
            now = unscaledNow = levelLoadTime = 0;
            frame = 0;
            timeScale = 1f;
            deltaTime = step;
            paused = quit = quitRequested = false;
        }
    }
}
