// Stand-in for UnityEngine's legacy Animation, AnimationState and AnimationClip (Unity itself is not here): clips are names with lengths whose time advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        internal AnimationClip(string name, float length, WrapMode wrapMode)
        {
            this.name = name;
            this.length = length;
            this.wrapMode = wrapMode;
        }

        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;

        // "name", "name:length" or "name:length:WrapMode"
        internal static AnimationClip Parse(string spec)
        {
            string[] parts = spec.Trim().Split(':');
            float length = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0f;
            WrapMode wrap = parts.Length > 2 ? (WrapMode)Enum.Parse(typeof(WrapMode), parts[2], true) : WrapMode.Default;
            return new AnimationClip(parts[0].Trim(), length, wrap);
        }
    }

    public sealed class AnimationState
    {
        internal Animation m_owner;
        internal bool m_enabled;
        WrapMode m_wrapMode;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public float length { get { return clip == null ? 0f : clip.length; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (m_wrapMode != WrapMode.Default) return m_wrapMode;
                if (m_owner != null && m_owner.wrapMode != WrapMode.Default) return m_owner.wrapMode;
                if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
                return WrapMode.Once;
            }
        }

        internal AnimationState Copy(Animation owner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.m_owner = owner;
            return s;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_states = new List<AnimationState>();
        List<string> m_queue = new List<string>();
        AnimationClip m_clip;

        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }

        // The default clip, played by Play() and automatically when the object becomes active.
        public AnimationClip clip
        {
            get { return m_clip; }
            set
            {
                m_clip = value;
                if (value != null && this[value.name] == null) AddClip(value, value.name);
            }
        }

        // Views write the clips as "name:length[:WrapMode];name2:length2".
        public string clips
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (AnimationState s in m_states)
                    parts.Add(s.name + ":" + s.length.ToString(CultureInfo.InvariantCulture) + (s.clip.wrapMode != WrapMode.Default ? ":" + s.clip.wrapMode : ""));
                return string.Join(";", parts);
            }
            set
            {
                foreach (string spec in (value ?? "").Split(';'))
                {
                    if (spec.Trim().Length == 0) continue;
                    AnimationClip c = AnimationClip.Parse(spec);
                    AddClip(c, c.name);
                }
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_states) if (s.name == name) return s;
                return null;
            }
        }

        public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

        public int GetClipCount() { return m_states.Count; }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState old = this[newName];
            if (old != null) m_states.Remove(old);
            m_states.Add(new AnimationState { clip = clip, name = newName, m_owner = this });
            if (m_clip == null) m_clip = clip;
        }

        /// <summary>
        /// firstFrame and lastFrame are ignored, so the whole clip is added under newName. Unity
        /// instead makes a new clip from just that frame range.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }

        public void RemoveClip(string clipName)
        {
            AnimationState s = this[clipName];
            if (s != null) m_states.Remove(s);
        }

        public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states) if (s.m_enabled) return true;
                return m_queue.Count > 0;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.m_enabled;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode) { return m_clip != null && Play(m_clip.name, mode); }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        // A clip already playing goes on from where it is; the others stop (and rewind).
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_queue.Clear();
            foreach (AnimationState s in m_states)
            {
                if (s != state && s.m_enabled && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.m_enabled = false; s.time = 0f; }
            }
            state.m_enabled = true;
            state.weight = 1f;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored, so the clip starts at full weight at once. Unity fades it in, and
        /// fades the others out, over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return null;
            }
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                List<string> pending = new List<string>(m_queue);
                Play(animation, mode);
                m_queue.AddRange(pending);
                state.time = 0f;
            }
            else
            {
                m_queue.Add(animation);
            }
            return state;
        }

        /// <summary>
        /// These queue like PlayQueued with no fade. Unity cross-fades into the queued clip.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }

        public void Stop()
        {
            m_queue.Clear();
            foreach (AnimationState s in m_states) { s.m_enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s == null) return;
            s.m_enabled = false;
            s.time = 0f;
        }

        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }

        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

        /// <summary>
        /// Does nothing here. Unity evaluates the enabled states at their current time and applies
        /// them to the object.
        /// </summary>
        public void Sample() { }

        public void Blend(string animation) { Blend(animation, 1f); }
        /// <summary>
        /// The weight is set to targetWeight at once. Unity moves it toward targetWeight over a
        /// fade length.
        /// </summary>
        public void Blend(string animation, float targetWeight)
        {
            AnimationState s = this[animation];
            if (s != null) { s.m_enabled = true; s.weight = targetWeight; }
        }

        internal override void EngineOnEnable()
        {
            if (playAutomatically && m_clip != null && !isPlaying) Play();
        }

        internal override bool Ticks { get { return true; } }

        // Playing states advance by deltaTime * speed; a clip that is not looped stops at its end,
        // then the next queued clip starts.
        internal override void EngineTick(float dt)
        {
            foreach (AnimationState s in m_states.ToArray())
            {
                if (!s.m_enabled) continue;
                s.time += dt * s.speed;
                WrapMode wrap = s.EffectiveWrap;
                if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong) continue;
                if (s.length <= 0f || s.time >= s.length)
                {
                    if (wrap == WrapMode.ClampForever) { s.time = Math.Max(0f, s.length); continue; }
                    s.m_enabled = false;
                    s.time = 0f;
                }
            }
            if (m_queue.Count > 0)
            {
                bool playing = false;
                foreach (AnimationState s in m_states) if (s.m_enabled) { playing = true; break; }
                if (!playing)
                {
                    string next = m_queue[0];
                    m_queue.RemoveAt(0);
                    List<string> rest = new List<string>(m_queue);
                    if (Play(next)) this[next].time = 0f;
                    m_queue.AddRange(rest);
                }
            }
        }

        internal override void OnCloned(Component original)
        {
            Animation src = (Animation)original;
            m_states = new List<AnimationState>();
            foreach (AnimationState s in src.m_states) m_states.Add(s.Copy(this));
            m_queue = new List<string>(src.m_queue);
        }
    }
}
