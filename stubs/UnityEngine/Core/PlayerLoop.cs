// Stand-in-only: the Unity player loop. The host calls Step(dt) once per frame and Reset() between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class PlayerLoop
    {
        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        class DelayedDestroy
        {
            public Object target;
            public float time;
        }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<DelayedDestroy> s_DelayedDestroys = new List<DelayedDestroy>();
        static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();
        static float s_FixedAccumulator;

        internal static bool s_InFrame;
        internal static Action s_EndOfFrame;

        // Exceptions thrown by scripts (also printed, as Unity logs them and goes on).
        public static readonly List<Exception> exceptions = new List<Exception>();

        // ---- the frame ----

        public static void Step(float dt)
        {
            s_InFrame = true;
            try
            {
                Time.BeginFrame(dt);
                Input.BeginFrame();
                CallStarts();
                s_FixedAccumulator += dt * Time.timeScale;
                // This runs as many fixed steps as the accumulated time allows, with no upper
                // bound, while Unity limits the catch-up in one frame through
                // Time.maximumDeltaTime.
                while (Time.fixedDeltaTime > 0f && s_FixedAccumulator + 1e-5f >= Time.fixedDeltaTime)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.BeginFixedStep();
                    ForEachRunnable("FixedUpdate", true);
                    RunCoroutines(Phase.Fixed);
                    Time.EndFixedStep();
                }
                try
                {
                    Physics.UpdateTriggers();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                ForEachRunnable("Update", true);
                RunInvokes();
                RunCoroutines(Phase.Update);
                ForEachRunnable("LateUpdate", true);
                GUI.BeginFrame();
                // OnGUI is called once per frame here, while Unity calls it once for each GUI
                // event, so at least once for layout and once for repaint.
                ForEachRunnable("OnGUI", true);
                // End-of-frame coroutines resume before EndOfFrame carries out the queued
                // destroys, so an object destroyed earlier in the frame still compares non-null at
                // WaitForEndOfFrame; in Unity destruction happens before rendering, and
                // WaitForEndOfFrame resumes after rendering.
                RunCoroutines(Phase.EndOfFrame);
                EndOfFrame();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < s_DelayedDestroys.Count; i++)
            {
                if (Time.time >= s_DelayedDestroys[i].time)
                {
                    s_DestroyQueue.Add(s_DelayedDestroys[i].target);
                    s_DelayedDestroys.RemoveAt(i);
                    i--;
                }
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object[] list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            if (s_EndOfFrame != null)
            {
                Action a = s_EndOfFrame;
                s_EndOfFrame = null;
                a();
            }
        }

        // Destroys every object and clears the engine's static state (time, input, loaded resources).
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (ReferenceEquals(go.transform.m_Parent, null))
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_DelayedDestroys.Clear();
            s_FixedAccumulator = 0f;
            s_EndOfFrame = null;
            exceptions.Clear();
            Time.ResetTime();
            Input.ResetInput();
            Resources.ClearCache();
            Application.ResetState();
        }

        // ---- the scene ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            return new List<GameObject>(s_Objects);
        }

        static IEnumerable<Component> AllComponents()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    yield return c;
                }
            }
        }

        static void CallStarts()
        {
            foreach (Component c in AllComponents())
            {
                if (!c.m_Started && c.m_Awoken && c.IsRunnable())
                {
                    c.m_Started = true;
                    CallLifecycle(c, "Start");
                }
            }
        }

        static void ForEachRunnable(string method, bool needStarted)
        {
            foreach (Component c in AllComponents())
            {
                if (c.IsRunnable() && (!needStarted || c.m_Started))
                {
                    CallLifecycle(c, method);
                }
            }
        }

        // Sends a message with one argument to every running script (OnLevelWasLoaded, OnApplicationPause, ...).
        public static void SendToAll(string method, object arg)
        {
            foreach (Component c in AllComponents())
            {
                if (c.IsRunnable())
                {
                    CallMethod(c, method, arg, true);
                }
            }
        }

        internal static void SendToAllNoArg(string method)
        {
            foreach (Component c in AllComponents())
            {
                if (c.IsRunnable())
                {
                    CallMethod(c, method, null, false);
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.m_GameObject.m_Template || !c.m_GameObject.activeInHierarchy)
            {
                return;
            }
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                CallLifecycle(c, "Awake");
            }
            if (!c.m_EnabledCalled && c.IsRunnable())
            {
                c.m_EnabledCalled = true;
                CallLifecycle(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                CallLifecycle(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (ReferenceEquals(b.m_GameObject, null) || b.m_GameObject.m_Template || !b.m_Awoken || b.m_Destroyed)
            {
                return;
            }
            if (b.IsRunnable())
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        // Called after a change that may have changed go.activeInHierarchy (SetActive, SetParent).
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_Template || go.m_Destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now == wasActive)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed && go.activeInHierarchy)
                {
                    Wake(c);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Sleep(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                s_DelayedDestroys.Add(new DelayedDestroy { target = obj, time = Time.time + t });
            }
            else if (!s_DestroyQueue.Contains(obj))
            {
                s_DestroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform && !ReferenceEquals(c.m_GameObject, null) && !c.m_GameObject.m_Destroyed)
                {
                    Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
            obj.OnDestroyedInternal();
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroying)
            {
                return;
            }
            c.m_Destroying = true;
            Sleep(c);
            if (c.m_Awoken)
            {
                CallLifecycle(c, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (!ReferenceEquals(c.m_GameObject, null))
            {
                c.m_GameObject.m_Components.Remove(c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
            }
            c.OnDestroyedInternal();
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying)
            {
                return;
            }
            go.m_Destroying = true;
            if (go.activeInHierarchy && !go.m_Template)
            {
                Deactivate(go);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                }
            }
            Transform t = go.transform;
            if (!ReferenceEquals(t.m_Parent, null))
            {
                t.m_Parent.m_Children.Remove(t);
            }
            t.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            go.OnDestroyedInternal();
        }

        // ---- calling scripts ----

        static MethodInfo[] FindMethods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo[] found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        bool overridden = false;
                        foreach (MethodInfo seen in list)
                        {
                            if (seen.GetBaseDefinition() == m.GetBaseDefinition() && SameParameters(seen, m))
                            {
                                overridden = true;
                            }
                        }
                        if (!overridden)
                        {
                            list.Add(m);
                        }
                    }
                }
            }
            found = list.ToArray();
            s_Methods[key] = found;
            return found;
        }

        static bool SameParameters(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters();
            ParameterInfo[] pb = b.GetParameters();
            if (pa.Length != pb.Length)
            {
                return false;
            }
            for (int i = 0; i < pa.Length; i++)
            {
                if (pa[i].ParameterType != pb[i].ParameterType)
                {
                    return false;
                }
            }
            return true;
        }

        static MethodInfo Pick(object target, string name, object arg, bool hasArg)
        {
            MethodInfo[] methods = FindMethods(target.GetType(), name);
            MethodInfo noArg = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasArg)
                {
                    Type pt = ps[0].ParameterType;
                    if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg))
                    {
                        return m;
                    }
                }
                else if (ps.Length == 0)
                {
                    noArg = m;
                }
            }
            return noArg;
        }

        // Calls a method by name (any visibility, base classes too); a returned IEnumerator is started
        // as a coroutine, as Unity does for Start and messages. Returns whether a method was found.
        internal static bool CallMessage(object target, string name, object arg)
        {
            MethodInfo m = Pick(target, name, arg, true);
            if (m == null)
            {
                return false;
            }
            object result = Invoke(target, m, arg);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null)
            {
                StartCoroutine(mb, routine, null);
            }
            return true;
        }

        // Calls a method by name and returns what it returned (null when there is none).
        internal static object CallMethod(object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Pick(target, name, arg, hasArg);
            if (m == null)
            {
                return null;
            }
            return Invoke(target, m, arg);
        }

        static void CallLifecycle(Component c, string name)
        {
            // Any lifecycle method that returns an IEnumerator is started as a coroutine here,
            // Awake and Update included, while Unity does this for Start but not for Awake or
            // Update.
            CallMessage(c, name, null);
        }

        static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            return null;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (Time.time < inv.time || !s_Invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.owner.m_Destroyed)
                {
                    s_Invokes.Remove(inv);
                    continue;
                }
                if (inv.repeat > 0f)
                {
                    inv.time += inv.repeat;
                }
                else
                {
                    s_Invokes.Remove(inv);
                }
                CallMethod(inv.owner, inv.method, null, false);
            }
        }

        // ---- coroutines ----

        enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Root = routine;
            c.m_MethodName = methodName;
            if (routine == null)
            {
                c.m_Done = true;
                return c;
            }
            if (ReferenceEquals(owner.m_GameObject, null) || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.m_Done = true;
                return c;
            }
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner) && which(c))
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                }
            }
        }

        static void Advance(Coroutine c)
        {
            c.m_LastStepFrame = Time.frameCount;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_Waiting = y;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null)
                {
                    c.m_ResumeTime = Time.time + w.m_Seconds;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object y = c.m_Waiting;
            if (y is WaitForFixedUpdate)
            {
                return phase == Phase.Fixed;
            }
            if (y is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }
            if (phase != Phase.Update)
            {
                return false;
            }
            if (y is Coroutine)
            {
                return ((Coroutine)y).m_Done;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            if (c.m_LastStepFrame >= Time.frameCount)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return Time.time >= c.m_ResumeTime;
            }
            return true;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && Ready(c, phase))
                {
                    Advance(c);
                }
            }
        }
    }
}
