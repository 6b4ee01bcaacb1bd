// Stand-in for UnityEngine.Animation (legacy), AnimationState and AnimationClip: play state over time, no poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public partial class AnimationClip : Object
    {
        private float m_Length = 1f;
        private float m_FrameRate = 30f;

        // A blank clip of one second (the placeholder for missing art).
        public AnimationClip()
        {
            name = "";
        }

        public float length { get { return m_Length; } set { m_Length = value; } }
        public float frameRate { get { return m_FrameRate; } set { m_FrameRate = value; } }
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }

    // What the Animation component keeps for one state (a value, so Instantiate copies it).
    internal struct AnimationStateData
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public int layer;
        public AnimationBlendMode blendMode;
        public float weight;
        public float speed;
        public float startTime;
        public bool enabled;
    }

    // A view of one state of an Animation; its values live in the Animation.
    public partial class AnimationState
    {
        private readonly Animation m_Owner;
        private readonly string m_Name;

        internal AnimationState(Animation owner, string name)
        {
            m_Owner = owner;
            m_Name = name;
        }

        private AnimationStateData Data
        {
            get { return m_Owner.GetData(m_Name); }
            set { m_Owner.SetData(m_Name, value); }
        }

        public string name { get { return m_Name; } }
        public AnimationClip clip { get { return Data.clip; } }
        public float length { get { return Data.clip != null ? Data.clip.length : 1f; } }

        public WrapMode wrapMode
        {
            get { return Data.wrapMode; }
            set { AnimationStateData d = Data; d.wrapMode = value; Data = d; }
        }

        public int layer
        {
            get { return Data.layer; }
            set { AnimationStateData d = Data; d.layer = value; Data = d; }
        }

        public AnimationBlendMode blendMode
        {
            get { return Data.blendMode; }
            set { AnimationStateData d = Data; d.blendMode = value; Data = d; }
        }

        public float weight
        {
            get { return Data.weight; }
            set { AnimationStateData d = Data; d.weight = value; Data = d; }
        }

        public bool enabled
        {
            get { return Data.enabled; }
            set { AnimationStateData d = Data; d.enabled = value; Data = d; }
        }

        public float speed
        {
            get { return Data.speed; }
            set
            {
                float t = time;
                AnimationStateData d = Data;
                d.speed = value;
                Data = d;
                time = t;
            }
        }

        // Seconds played since Play, scaled by speed.
        public float time
        {
            get
            {
                AnimationStateData d = Data;
                return d.enabled ? (Time.time - d.startTime) * d.speed : 0f;
            }
            set
            {
                AnimationStateData d = Data;
                d.startTime = Time.time - value / (d.speed != 0f ? d.speed : 1f);
                Data = d;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal void Start()
        {
            AnimationStateData d = Data;
            d.enabled = true;
            d.startTime = Time.time;
            Data = d;
        }

        // Playing while enabled and its clip has time left, or for ever when it loops.
        internal bool IsRunning(WrapMode fallback)
        {
            AnimationStateData d = Data;
            if (!d.enabled) return false;
            WrapMode mode = d.wrapMode != WrapMode.Default ? d.wrapMode : fallback;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            float t = time;
            return d.speed >= 0f ? t < length : t > -length;
        }
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        private Dictionary<string, AnimationStateData> m_States = new Dictionary<string, AnimationStateData>();
        private bool m_PlayAutomatically = true;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public AnimationCullingType cullingType { get; set; }

        internal AnimationStateData GetData(string name)
        {
            AnimationStateData d;
            m_States.TryGetValue(name, out d);
            return d;
        }

        internal void SetData(string name, AnimationStateData d)
        {
            m_States[name] = d;
        }

        private static AnimationStateData NewData(AnimationClip clip)
        {
            AnimationStateData d = new AnimationStateData();
            d.clip = clip;
            d.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
            d.weight = 1f;
            d.speed = 1f;
            return d;
        }

        private AnimationState Find(string name)
        {
            return name != null && m_States.ContainsKey(name) ? new AnimationState(this, name) : null;
        }

        // The state of that name; a missing one is made with a blank clip (placeholder art).
        public AnimationState this[string name]
        {
            get
            {
                // Unity's indexer gives null for a name it has no state for, but this stub creates
                // the state instead, so a lookup by an unknown name never fails.
                if (!m_States.ContainsKey(name))
                {
                    AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip();
                    c.name = name;
                    m_States[name] = NewData(c);
                }
                return new AnimationState(this, name);
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = NewData(clip);
        }

        public void RemoveClip(string clipName)
        {
            m_States.Remove(clipName);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = Find(name);
            return state != null ? state.clip : null;
        }

        public int GetClipCount()
        {
            return m_States.Count;
        }

        private List<AnimationState> States()
        {
            List<AnimationState> states = new List<AnimationState>();
            foreach (string name in new List<string>(m_States.Keys))
            {
                states.Add(new AnimationState(this, name));
            }
            return states;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States())
                {
                    if (s.IsRunning(wrapMode)) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = Find(name);
            return state != null && state.IsRunning(wrapMode);
        }

        public bool Play()
        {
            if (clip == null) return false;
            return Play(clip.name, PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (clip == null) return false;
            return Play(clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Always returns true, even for a name with no clip, because the indexer creates the
        /// state. Unity returns false when it cannot find the animation.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in States())
            {
                if (s.name != animation && (mode == PlayMode.StopAll || s.layer == state.layer)) s.enabled = false;
            }
            state.Start();
            return true;
        }

        /// <summary>
        /// All three CrossFade overloads ignore fadeLength. The state starts at once and the others
        /// on its layer (or all, with StopAll) stop at once, where Unity fades the weights over
        /// fadeLength.
        /// </summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        /// <summary>
        /// Starts the clip at once and returns its own state. Unity waits for the other animations
        /// to finish and plays a queued copy of the state.
        /// </summary>
        public AnimationState PlayQueued(string animation)
        {
            Play(animation);
            return this[animation];
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return PlayQueued(animation);
        }

        /// <summary>
        /// Both Blend overloads only start the state, and one sets the weight at once. Unity fades
        /// the weight toward the target over a fade length, and no weights are mixed here.
        /// </summary>
        public void Blend(string animation)
        {
            this[animation].Start();
        }

        public void Blend(string animation, float targetWeight)
        {
            this[animation].weight = targetWeight;
            this[animation].Start();
        }

        public void Stop()
        {
            foreach (AnimationState s in States())
            {
                s.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = Find(name);
            if (state != null) state.enabled = false;
        }

        public void Rewind()
        {
            foreach (AnimationState s in States())
            {
                s.time = 0f;
            }
        }

        public void Rewind(string name)
        {
            AnimationState state = Find(name);
            if (state != null) state.time = 0f;
        }

        /// <summary>
        /// Does nothing. Unity samples the current states onto the object's transforms, and this
        /// stub has no poses to sample.
        /// </summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return States().GetEnumerator();
        }
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }
}
