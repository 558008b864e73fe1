// Plain stand-ins for animation: an Animation holds its clips (clip and a prefab's list, m_Animations) and
// their states by name; Play succeeds and nothing moves. A played state counts as playing while its wrap
// mode loops or until its clip's length (a loaded clip's, Assets.cs; 0 for a clip only named to Play) has
// passed in game time, so code that waits for a one-shot animation goes on. Animator holds its parameters;
// AnimationCurve evaluates its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public partial class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public partial class AnimationState
    {
        internal bool m_Playing;
        internal float m_Start;
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        internal bool Playing(WrapMode fallback)
        {
            if (!m_Playing) return false;
            WrapMode mode = wrapMode == WrapMode.Default ? fallback : wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            float duration = speed <= 0f ? length : length / speed;
            if (Time.time - m_Start < duration) return true;
            m_Playing = false;
            return false;
        }
    }

    public partial class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        /// <summary>The clips it holds besides clip: Unity's Animations list, set in a prefab.</summary>
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (name != null && m_States.TryGetValue(name, out s)) return s;
                AnimationClip held = clip != null && clip.name == name ? clip : Array.Find(m_Animations, c => c != null && c.name == name);
                if (held != null) { s = new AnimationState(held, name); m_States[name] = s; return s; }
                return null;
            }
        }
        public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState(clip, newName); }
        public void RemoveClip(string clipName) { m_States.Remove(clipName); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

        public bool Play() { return Play(clip != null ? clip.name : ""); }
        /// <summary>
        /// Returns true even for a name with no clip, adding a blank zero-length state, unlike
        /// Unity, which returns false when the animation can't be played.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState played = this[animation ?? ""];
            if (played == null)
            {
                AnimationClip blank = new AnimationClip();
                blank.name = animation ?? "";
                played = new AnimationState(blank, blank.name);
                m_States[blank.name] = played;
            }
            foreach (AnimationState s in m_States.Values) s.m_Playing = false;
            played.m_Playing = true;
            played.enabled = true;
            played.m_Start = Time.time;
            return true;
        }
        /// <summary>
        /// Plays at once and ignores fadeLength, unlike Unity, which blends over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        /// <summary>
        /// Plays at once and ignores queue, unlike Unity, which can queue the clip behind the
        /// others.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { Play(animation); return this[animation]; }
        public void Stop() { foreach (AnimationState s in m_States.Values) s.m_Playing = false; }
        public void Sample() { }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Playing(wrapMode); }
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States.Values) if (s.Playing(wrapMode)) return true;
                return false;
            }
        }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { m_Integers[name] = value; }
        /// <summary>
        /// Does nothing, unlike Unity's Animator, which plays the named state.
        /// </summary>
        public void Play(string stateName) { }
    }

    public partial struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        /// <summary>The curve at time t: cubic Hermite between the keys, clamped to the first and last.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                    + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
