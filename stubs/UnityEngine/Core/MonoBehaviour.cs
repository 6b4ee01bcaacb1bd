// Stands in for UnityEngine.MonoBehaviour: Invoke and coroutines (the player loop runs them).
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return PlayerLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.IsInvoking(this, methodName);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = PlayerLoop.CallMethod(this, methodName, value, value != null);
            IEnumerator routine = result as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutines(this, c => c.m_Root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, c => true);
        }
    }
}
