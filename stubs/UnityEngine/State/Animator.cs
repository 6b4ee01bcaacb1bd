// Stand-in for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController: parameters and the last played state, no poses.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
        CullCompletely = 2
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public partial class RuntimeAnimatorController : Object
    {
        private AnimationClip[] m_Clips = new AnimationClip[0];

        public RuntimeAnimatorController()
        {
            name = "";
        }

        public AnimationClip[] animationClips
        {
            get { return (AnimationClip[])m_Clips.Clone(); }
            set { m_Clips = value == null ? new AnimationClip[0] : (AnimationClip[])value.Clone(); }
        }

        internal float ClipLength(string stateName)
        {
            foreach (AnimationClip clip in m_Clips)
            {
                if (clip != null && clip.name == stateName) return clip.length;
            }
            return 1f;
        }
    }

    public partial struct AnimatorStateInfo
    {
        private string m_Name;
        private float m_NormalizedTime;
        private float m_Length;
        private float m_Speed;
        private bool m_Loop;

        internal AnimatorStateInfo(string name, float normalizedTime, float length, float speed, bool loop)
        {
            m_Name = name ?? "";
            m_NormalizedTime = normalizedTime;
            m_Length = length;
            m_Speed = speed;
            m_Loop = loop;
        }

        private string ShortName
        {
            get
            {
                string n = m_Name ?? "";
                int dot = n.LastIndexOf('.');
                return dot >= 0 ? n.Substring(dot + 1) : n;
            }
        }

        public int nameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int fullPathHash { get { return nameHash; } }
        public int shortNameHash { get { return Animator.StringToHash(ShortName); } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public bool loop { get { return m_Loop; } }
        public int tagHash { get { return 0; } }

        // True for the state's name, with or without its layer path ("Base Layer.Walk" or "Walk").
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_Name) || name == null) return false;
            if (name == m_Name) return true;
            int dot = name.LastIndexOf('.');
            string shortName = dot >= 0 ? name.Substring(dot + 1) : name;
            return shortName == ShortName && (dot < 0 || m_Name.IndexOf('.') < 0 || m_Name == name);
        }

        /// <summary>
        /// Always false, and tagHash is always 0, unlike Unity, which checks the state's tag.
        /// </summary>
        public bool IsTag(string tag)
        {
            return false;
        }
    }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly Dictionary<string, bool> m_Triggers = new Dictionary<string, bool>();
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private string m_State = "";
        private float m_StateStart;
        private float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        /// <summary>
        /// isInitialized, hasRootMotion and layerCount are fixed here. Unity reads them from the
        /// controller and avatar, so layerCount stays 1 whatever layers the controller has.
        /// </summary>
        public bool isInitialized { get { return true; } }
        public bool hasRootMotion { get { return false; } }
        public int layerCount { get { return 1; } }
        public Avatar avatar { get; set; }

        public static int StringToHash(string name)
        {
            // A stable hash of the name (Unity uses CRC32; only equality matters here).
            uint h = 2166136261u;
            foreach (char c in name ?? "")
            {
                h = (h ^ c) * 16777619u;
            }
            return (int)h;
        }

        private T Get<T>(string name, T fallback)
        {
            object value;
            if (name != null && m_Parameters.TryGetValue(name, out value) && value is T) return (T)value;
            return fallback;
        }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { return Get(name, false) || m_Triggers.ContainsKey(name); }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public int GetInteger(string name) { return Get(name, 0); }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once. Unity moves the value
        /// toward the target over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Parameters[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        /// <summary>
        /// Triggers are never used up here, since no transitions run. In Unity, a transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { m_Triggers[name] = true; }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        public float GetLayerWeight(int layerIndex)
        {
            float w;
            return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_LayerWeights[layerIndex] = weight;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        // Remembers the state; time runs from normalizedTime (0 if not given).
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName ?? "";
            float start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_StateStart = Time.time - start * StateLength() / (m_Speed != 0f ? m_Speed : 1f);
        }

        /// <summary>
        /// transitionDuration is ignored, and so is the layer argument in every Play and CrossFade
        /// overload. The state changes at once, and IsInTransition is always false.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            Play(stateName, layer, normalizedTime);
        }

        private float StateLength()
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.ClipLength(ShortState) : 1f;
        }

        private string ShortState
        {
            get
            {
                int dot = m_State.LastIndexOf('.');
                return dot >= 0 ? m_State.Substring(dot + 1) : m_State;
            }
        }

        // As in Unity, an Animator that is enabled again plays its state from the start.
        internal override void OnBecameEnabled()
        {
            m_StateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateLength();
            float normalized = length > 0f ? (Time.time - m_StateStart) * m_Speed / length : 0f;
            return new AnimatorStateInfo(m_State, normalized, length, m_Speed, false);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo("", 0f, 0f, m_Speed, false);
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public void Rebind()
        {
            m_State = "";
        }

        /// <summary>
        /// Does nothing. Unity advances the state machine by deltaTime.
        /// </summary>
        public void Update(float deltaTime)
        {
        }
    }

    public partial class Avatar : Object
    {
    }
}
