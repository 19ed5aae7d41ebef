// Stands in for Unity's Animator (parameters recorded, the state named by the prefab's bool mapping),
// AudioSource (records what it plays) and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
    }

    public class Animator : Behaviour
    {
        // "b:OnState|OffState;...": the state is the OnState of the first mapping whose bool b is on, else the
        // first mapping's OffState.
        public string states = "";
        [NonSerialized] string parsed;
        [NonSerialized] readonly List<(string flag, string on, string off)> mapping = new List<(string, string, string)>();
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var b) && b;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (parsed != states)
            {
                parsed = states;
                mapping.Clear();
                foreach (var m in states.Split(';'))
                {
                    int c = m.IndexOf(':'), bar = m.IndexOf('|');
                    if (c >= 0) mapping.Add((m.Substring(0, c).Trim(), bar > c ? m.Substring(c + 1, bar - c - 1) : m.Substring(c + 1), bar > c ? m.Substring(bar + 1) : ""));
                }
            }
            foreach (var m in mapping)
                if (GetBool(m.flag)) return new AnimatorStateInfo { state = m.on };
            return new AnimatorStateInfo { state = mapping.Count > 0 ? mapping[0].off : "" };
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
