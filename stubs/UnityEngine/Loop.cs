// The engine's frame (no Unity API): a fixed step of game time; physics; Start, Update,
// coroutines, Invoke and Player.OnTick; OnGUI; end-of-frame coroutines; destruction and scene
// loads; in Unity's order. Also coroutines, Invoke, scenes, pause, quit and reset.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public SceneData(string name) { this.name = name; }
    }

    internal static partial class Engine
    {
        internal static float step = 1f / 30, deltaTime = 1f / 30;
        internal static double now;
        internal static int frame;
        internal static bool paused, quit, quitRequested;

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        enum Phase { Update, EndOfFrame }

        // Runs at once to its first yield; refused on an inactive object, as in Unity.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines) if (co.owner == mb && which(co)) co.done = true;
        }
        // To the next yield; a yielded IEnumerator runs nested at once, a finished one resumes its caller.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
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
        // A coroutine waiting on this one resumes at once.
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var other in coroutines.ToArray())
                if (!other.done && other.wait == co && !other.owner.destroyed && other.owner.go.activeInHierarchy) Step(other);
        }
        static bool Ready(Coroutine co, Phase phase)
        {
            if (co.wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update || frame <= co.waitFrame) return false;
            if (co.wait is WaitForSeconds) return now >= co.until - 1e-6;
            if (co.wait is AsyncOperation op) return op.isDone;
            if (co.wait is CustomYieldInstruction cy) return !cy.keepWaiting;
            return !(co.wait is Coroutine c) || c.done;
        }
        static void RunCoroutines(Phase phase)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
                else if (Ready(co, phase)) Step(co);
            }
        }

        // Invoke goes on while the object is inactive, as in Unity; it ends with the script.
        internal sealed class Invocation { public MonoBehaviour mb; public string name; public double at; public float rate; public int frame; public bool dead; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate) =>
            invokes.Add(new Invocation { mb = mb, name = name, at = now + Math.Max(0f, delay), rate = rate, frame = frame });
        internal static void CancelInvokes(MonoBehaviour mb) { foreach (var i in invokes) if (i.mb == mb) i.dead = true; }
        static void RunInvokes()
        {
            int n = invokes.Count;
            for (int k = 0; k < n; k++)
            {
                var i = invokes[k];
                if (i.dead || frame <= i.frame || now < i.at - 1e-6) continue;
                if (i.rate > 0) i.at += i.rate; else i.dead = true;
                var m = Messages.Find(i.mb.GetType(), i.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.mb, new Messages.Msg { m = m });
            }
        }

        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static SceneData activeScene = new SceneData("Untitled"), ddolScene = new SceneData("DontDestroyOnLoad"), creationScene;
        static readonly List<(string name, AsyncOperation op)> sceneRequests = new List<(string, AsyncOperation)>();

        // A load asked in a frame happens at its end; an asynchronous one first climbs to 0.9 over three frames
        // and waits there while allowSceneActivation is false.
        internal static AsyncOperation RequestScene(string name, bool async)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = async ? new AsyncOperation() : null;
            sceneRequests.Add((name, op));
            return op;
        }
        static void RunSceneRequests()
        {
            foreach (var r in sceneRequests.ToArray())
            {
                if (r.op != null && (r.op.progressValue < 0.9f || !r.op.allowSceneActivation))
                {
                    r.op.progressValue = Math.Min(0.9f, r.op.progressValue + 0.3f);
                    continue;
                }
                sceneRequests.Remove(r);
                LoadScene(r.name);
                if (r.op != null) { r.op.progressValue = 1f; r.op.isDone = true; }
            }
        }
        // Everything but what DontDestroyOnLoad keeps goes; the builder makes the new scene's objects, which wake
        // once all exist.
        internal static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var build)) { RequestScene(name, false); return; }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.tr.parentT == null && g.sceneData != ddolScene) DestroyNow(g);
            activeScene = new SceneData(name);
            creationScene = activeScene;
            Suspend();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { creationScene = null; Resume(); }
        }

        internal static void Frame()
        {
            if (quit || paused) return;
            frame++;
            deltaTime = step;
            now += deltaTime;
            WWW.ResolvePending();
            Input.NextFrame();
            Physics.Simulate(deltaTime);
            StartPass();
            ForEach(m => m.Update);
            RunCoroutines(Phase.Update);
            RunInvokes();
            Player.Tick();
            StartPass();
            GUI.labels.Clear();
            ForEach(m => m.OnGUI);
            RunCoroutines(Phase.EndOfFrame);
            DestroyDue();
            RunSceneRequests();
            if (quitRequested) Quit();
            Compact();
        }
        // Start, once, to scripts that are live and have not had it.
        static void StartPass()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, mb.M.Start); }
            }
        }
        static void ForEach(Func<Messages, Messages.Msg> pick)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (mb.live && mb.started && !mb.destroyed) Call(mb, pick(mb.M));
            }
        }

        internal static void Pause(bool p)
        {
            if (paused == p || quit) return;
            paused = false;
            Broadcast(m => m.OnApplicationPause, p);
            if (p) PlayerPrefs.Save();
            paused = p;
        }
        // OnApplicationQuit to the scripts of active objects, then every object goes and PlayerPrefs are written.
        internal static void Quit()
        {
            if (quit) return;
            Broadcast(m => m.OnApplicationQuit, null);
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.tr.parentT == null) DestroyNow(g);
            PlayerPrefs.Save();
            quit = true;
        }

        // Forgets every object, scene, coroutine and invoke without messages; time back at 0.
        internal static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) { c.destroyed = true; c.live = false; } }
            objects.Clear(); behaviours.Clear(); cameras.Clear(); colliders.Clear(); bodies.Clear();
            pending.Clear(); toDestroy.Clear(); coroutines.Clear(); invokes.Clear(); builders.Clear(); sceneRequests.Clear();
            suspended = 0;
            activeScene = new SceneData("Untitled");
            ddolScene = new SceneData("DontDestroyOnLoad");
            now = 0;
            frame = 0;
            paused = quit = quitRequested = false;
        }
    }
}
