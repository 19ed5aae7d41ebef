// Stands in for Unity's Animator (parameters and triggers recorded; the current state named by the
// bools as the prefab maps them), the legacy Animation, AudioSource (records what it plays),
// AudioClip and AudioListener.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
        public int shortNameHash => Animator.StringToHash(state ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + state);
        /// <summary>Each state lasts one second.</summary>
        public float normalizedTime => time;
        public float length => 1f;
    }

    /// <summary>No clips play. The current state is the first boolStates entry ("param:State") whose bool is
    /// on, else the state Play last chose, else defaultState.</summary>
    public class Animator : Behaviour
    {
        public string defaultState = "";
        public string[] boolStates = new string[0];
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] List<string> fired = new List<string>();
        [NonSerialized] string played, lastState;
        [NonSerialized] double since;

        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        /// <summary>CRC-32 of the name, as Unity's.</summary>
        public static int StringToHash(string name)
        {
            int h = (int)Crc32.Of(Encoding.UTF8.GetBytes(name));
            lock (names) names[h] = name;
            return h;
        }
        static string N(int id) { lock (names) return names.TryGetValue(id, out var n) ? n : "#" + id; }

        /// <summary>Every trigger set, in order (not a Unity API).</summary>
        public IReadOnlyList<string> firedTriggers => fired;
        public void SetTrigger(string name) { parameters[name] = true; fired.Add(name); }
        public void SetTrigger(int id) => SetTrigger(N(id));
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetBool(int id, bool value) => SetBool(N(id), value);
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public bool GetBool(int id) => GetBool(N(id));
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetFloat(int id, float value) => SetFloat(N(id), value);
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => played = stateName;
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName);
        public bool IsInTransition(int layer) => false;
        public void Rebind() { parameters.Clear(); played = null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string s = played ?? defaultState;
            foreach (var e in boolStates ?? new string[0])
            {
                int i = e.IndexOf(':');
                if (i > 0 && GetBool(e.Substring(0, i))) { s = e.Substring(i + 1); break; }
            }
            if (s != lastState) { lastState = s; since = Engine.now; }
            return new AnimatorStateInfo { state = s, time = (float)(Engine.now - since) * speed };
        }
    }

    /// <summary>The legacy Animation component: remembers what it was told to play.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] string playing;
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing == name;
        public bool Play() => Play("");
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation) => Play(animation);
        public void Stop() => playing = null;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
        internal AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>Records every clip it is told to play in AudioSource.played. A looping clip plays until
    /// stopped; another for its length (one of unknown length, for the frame it started in). Disabling the
    /// source or its object stops it.</summary>
    public class AudioSource : Behaviour
    {
        public sealed class PlayRecord { public AudioSource source; public AudioClip clip; public bool oneShot; public float time; }
        public static readonly List<PlayRecord> played = new List<PlayRecord>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        [NonSerialized] bool playing, paused;
        [NonSerialized] AudioClip playingClip;
        [NonSerialized] double startedAt;
        [NonSerialized] int startFrame;

        public bool isPlaying => playing && !paused && playingClip != null &&
            (loop || Engine.frame == startFrame || Engine.now < startedAt + playingClip.length / Math.Max(Math.Abs(pitch), 1e-3f));
        public float time => isPlaying && playingClip.length > 0 ? (float)((Engine.now - startedAt) % playingClip.length) : 0f;
        public void Play()
        {
            if (clip == null) return;
            playing = true; paused = false;
            playingClip = clip;
            startedAt = Engine.now; startFrame = Engine.frame;
            played.Add(new PlayRecord { source = this, clip = clip, time = (float)Engine.now });
        }
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c, float volumeScale = 1f)
        {
            if (c != null) played.Add(new PlayRecord { source = this, clip = c, oneShot = true, time = (float)Engine.now });
        }
        public void Stop() { playing = paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip != null) played.Add(new PlayRecord { clip = clip, oneShot = true, time = (float)Engine.now });
        }
        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() => Stop();
    }
}
