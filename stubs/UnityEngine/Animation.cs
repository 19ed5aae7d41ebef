// Stands in for Unity's Animator (parameters recorded, the state named by the prefab's bool mapping),
// AudioSource (records what it plays) and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
        // Each state lasts one second.
        public float normalizedTime => time;
    }

    public class Animator : Behaviour
    {
        // "b:OnState|OffState;...": the state is the OnState of the first mapping whose bool b is on, else the
        // state Play chose last, else the first mapping's OffState.
        public string states = "";
        public float speed { get; set; } = 1f;
        public readonly List<string> firedTriggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] string played, lastState;
        [NonSerialized] double since;

        public void SetTrigger(string name) { parameters[name] = true; firedTriggers.Add(name); }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void Play(string stateName) => played = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string s = null, off = null;
            foreach (var m in states.Split(';'))
            {
                int c = m.IndexOf(':'), bar = m.IndexOf('|');
                if (c < 0) continue;
                string on = bar > c ? m.Substring(c + 1, bar - c - 1) : m.Substring(c + 1);
                off = off ?? (bar > c ? m.Substring(bar + 1) : "");
                if (s == null && GetBool(m.Substring(0, c).Trim())) s = on;
            }
            s = s ?? played ?? off ?? "";
            if (s != lastState) { lastState = s; since = Engine.now; }
            return new AnimatorStateInfo { state = s, time = (float)(Engine.now - since) * speed };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        internal AudioClip() { }
    }

    // Every clip it is told to play goes in AudioSource.played. A looping clip plays until stopped, another for
    // its length (one of unknown length, for the frame it started in). Disabling the source stops it.
    public class AudioSource : Behaviour
    {
        public static readonly List<(AudioSource source, AudioClip clip, bool oneShot)> played = new List<(AudioSource, AudioClip, bool)>();
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        [NonSerialized] bool playing, paused;
        [NonSerialized] AudioClip playingClip;
        [NonSerialized] double startedAt;
        [NonSerialized] int startFrame;

        public bool isPlaying => playing && !paused && playingClip != null && (loop || Engine.frame == startFrame || Engine.now < startedAt + playingClip.length);
        public void Play()
        {
            if (clip == null) return;
            playing = true; paused = false;
            playingClip = clip;
            startedAt = Engine.now; startFrame = Engine.frame;
            played.Add((this, clip, false));
        }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) played.Add((this, c, true)); }
        public void Stop() => playing = paused = false;
        public void Pause() => paused = true;
        internal override void EngineDisable() => Stop();
    }
}
