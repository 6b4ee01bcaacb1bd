// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and the listeners saved with a scene or prefab (persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// A listener saved with the scene or prefab (Unity's persistent call): a method of a
    /// component of <c>target</c> (or of the GameObject itself) by name, with no argument or one
    /// argument written as text (a string, number or bool). In a prefab file:
    /// <c>BnDown.calls[0].target Path/To/Object</c>, <c>BnDown.calls[0].method ResetGame</c>.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public string argument;

        internal void Invoke()
        {
            if (target == null || string.IsNullOrEmpty(method))
            {
                return;
            }
            List<object> receivers = new List<object>(target.GetComponents<Component>());
            receivers.Add(target);
            foreach (object receiver in receivers)
            {
                foreach (System.Reflection.MethodInfo m in receiver.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    System.Reflection.ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != method || ps.Length > 1 || (ps.Length == 1) == string.IsNullOrEmpty(argument))
                    {
                        continue;
                    }
                    object[] args = ps.Length == 0 ? new object[0]
                        : new[] { Convert.ChangeType(argument, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                    m.Invoke(receiver, args);
                    return;
                }
            }
            Debug.LogError("UnityEvent: no method " + method + " on " + target.name);
        }
    }

    [Serializable]
    public partial class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        /// <summary>The listeners saved with the scene (called before those added at run time).</summary>
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (PersistentCall saved in calls.ToArray())
            {
                saved.Invoke();
            }
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public partial class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
