// Stand-in for UnityEngine.Physics: raycasts against collider world bounds, and trigger messages from bounds overlaps.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static List<Collider> LiveColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsLive) result.Add(c);
            }
            return result;
        }

        // Every live collider on a layer in the mask whose bounds the ray meets within maxDistance, nearest first.
        // A collider whose bounds hold the ray's origin is not hit (as a ray from inside a convex collider in Unity).
        private static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(ray.origin)) continue;
                float distance;
                if (!b.IntersectRay(ray, out distance) || distance > maxDistance) continue;
                hits.Add(RaycastHit.Make(c, ray, distance, b));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hitInfo;
            return Raycast(ray, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            return Raycast(ray, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray)
        {
            return Raycast(ray, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            return Raycast(new Ray(origin, direction), float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            // The hits come back sorted nearest first in this stub; Unity's RaycastAll promises no
            // order.
            return Cast(ray, maxDistance, layerMask).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // The sphere is tested against the collider's world bounds box, so this can report
                // colliders whose real shape a Unity sphere query would miss.
                if (c.bounds.SqrDistance(position) <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers);
        }

        // Trigger pairs (trigger, other) that overlapped in the last step.
        private struct Pair : IEquatable<Pair>
        {
            public Collider trigger;
            public Collider other;

            public bool Equals(Pair p)
            {
                return ReferenceEquals(trigger, p.trigger) && ReferenceEquals(other, p.other);
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(trigger) * 31
                    + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(other);
            }
        }

        private static HashSet<Pair> s_Overlaps = new HashSet<Pair>();

        // Called by the player loop once per frame after FixedUpdate: moves the navigation agents, then sends
        // OnTriggerEnter/Stay/Exit(Collider) to the MonoBehaviours of both objects when a live collider's bounds
        // start, go on or stop overlapping a live trigger's. Any two colliders on different objects count (no
        // Rigidbody needed). A pair that ends because a side was destroyed, disabled or deactivated gets no Exit,
        // as in Unity.
        internal static void UpdateTriggers()
        {
            NavMeshAgent.StepAll(Time.deltaTime);

            List<Collider> live = LiveColliders();
            Bounds[] bounds = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                bounds[i] = live[i].bounds;
            }
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    if (i == j || ReferenceEquals(live[i].gameObject, live[j].gameObject)) continue;
                    if (live[j].isTrigger && j < i) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    Pair p = new Pair();
                    p.trigger = live[i];
                    p.other = live[j];
                    now.Add(p);
                }
            }
            List<Pair> entered = new List<Pair>();
            List<Pair> stayed = new List<Pair>();
            List<Pair> exited = new List<Pair>();
            foreach (Pair p in now)
            {
                if (s_Overlaps.Contains(p)) stayed.Add(p);
                else entered.Add(p);
            }
            foreach (Pair p in s_Overlaps)
            {
                if (!now.Contains(p) && p.trigger.IsLive && p.other.IsLive) exited.Add(p);
            }
            s_Overlaps = now;
            foreach (Pair p in entered)
            {
                Send(p, "OnTriggerEnter");
            }
            foreach (Pair p in stayed)
            {
                Send(p, "OnTriggerStay");
            }
            foreach (Pair p in exited)
            {
                Send(p, "OnTriggerExit");
            }
        }

        private static void Send(Pair p, string message)
        {
            SendTo(p.trigger, p.other, message);
            SendTo(p.other, p.trigger, message);
        }

        // Calls message(Collider other) (or message()) on every MonoBehaviour of the collider's object, private too.
        private static void SendTo(Collider receiver, Collider other, string message)
        {
            if (receiver == null || receiver.gameObject == null) return;
            foreach (MonoBehaviour behaviour in receiver.gameObject.GetComponents<MonoBehaviour>())
            {
                if (behaviour == null) continue;
                for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, new Type[] { typeof(Collider) }, null);
                    object[] args = new object[] { other };
                    if (method == null)
                    {
                        method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, Type.EmptyTypes, null);
                        args = new object[0];
                    }
                    if (method == null) continue;
                    try
                    {
                        object result = method.Invoke(behaviour, args);
                        System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                        if (routine != null) behaviour.StartCoroutine(routine);
                    }
                    catch (TargetInvocationException ex)
                    {
                        Debug.LogException(ex.InnerException ?? ex);
                    }
                    break;
                }
            }
        }
    }
}
