// Stand-in for UnityEngine.RaycastHit: what a ray hit.
namespace UnityEngine
{
    public partial struct RaycastHit
    {
        private Vector3 m_Point;
        private Vector3 m_Normal;
        private float m_Distance;
        private Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        // The rigidbody's transform when the collider has one, else the collider's (as in Unity).
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.transform : m_Collider.transform;
            }
        }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        // A hit on the box b of collider c at the given distance along the ray; the normal is that of the face hit.
        internal static RaycastHit Make(Collider c, Ray ray, float distance, Bounds b)
        {
            RaycastHit hit = new RaycastHit();
            hit.m_Collider = c;
            hit.m_Distance = distance;
            hit.m_Point = ray.GetPoint(distance);
            Vector3 local = hit.m_Point - b.center;
            Vector3 ext = b.extents;
            int axis = 0;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float f = ext[i] > 0f ? System.Math.Abs(local[i]) / ext[i] : 0f;
                if (f > best)
                {
                    best = f;
                    axis = i;
                }
            }
            Vector3 n = Vector3.zero;
            n[axis] = local[axis] >= 0f ? 1f : -1f;
            hit.m_Normal = n;
            return hit;
        }
    }
}
