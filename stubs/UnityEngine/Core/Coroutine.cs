// Stands in for Unity's coroutine types: Coroutine, the yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal float m_ResumeTime;
        internal int m_LastStepFrame = -1;
        internal bool m_Done;
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A scene load started with Application.LoadLevelAsync; done once the load has happened.
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            // Only 0 or 1 here; Unity also reports fractions while the load runs.
            get { return m_Done ? 1f : 0f; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
