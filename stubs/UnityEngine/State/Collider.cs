// Stand-in for UnityEngine.Collider and its kinds: state plus world bounds from the transform.
using System;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // World-space axis-aligned box of the collider's shape.
        public Bounds bounds { get { return ComputeBounds(); } }

        // Active, enabled and on an object that is active in the scene.
        internal bool IsLive
        {
            get { return this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal virtual Bounds ComputeBounds()
        {
            return BoxBounds(Vector3.zero, Vector3.one);
        }

        // World bounds of a local box (center, size) under the transform's position, rotation and scale.
        internal Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 position = t.position;
            Vector3 half = size * 0.5f;
            Bounds result = new Bounds(position + rotation * Vector3.Scale(scale, center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y,
                    (i & 4) == 0 ? -half.z : half.z);
                result.Encapsulate(position + rotation * Vector3.Scale(scale, center + corner));
            }
            return result;
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float distance;
            Bounds b = bounds;
            // The ray is tested against the axis-aligned world bounds box, not the collider's real
            // shape as in Unity, so hits and distances for spheres, capsules and rotated boxes can
            // differ.
            if (!b.IntersectRay(ray, out distance) || distance > maxDistance) return false;
            hitInfo = RaycastHit.Make(this, ray, distance, b);
            return true;
        }
    }

    public partial class BoxCollider : Collider
    {
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get; set; }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds ComputeBounds()
        {
            return BoxBounds(center, m_Size);
        }
    }

    public partial class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;

        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Bounds ComputeBounds()
        {
            Vector3 scale = transform.lossyScale;
            float r = m_Radius * Math.Max(Math.Abs(scale.x), MaxAbs(scale.y, scale.z));
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(scale, center);
            return new Bounds(c, new Vector3(r, r, r) * 2f);
        }
    }

    public partial class CapsuleCollider : Collider
    {
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;

        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override Bounds ComputeBounds()
        {
            Vector3 size = new Vector3(m_Radius * 2f, m_Radius * 2f, m_Radius * 2f);
            size[m_Direction] = Math.Max(m_Height, m_Radius * 2f);
            return BoxBounds(center, size);
        }
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        internal override Bounds ComputeBounds()
        {
            if (sharedMesh == null) return BoxBounds(Vector3.zero, Vector3.one);
            Bounds local = sharedMesh.bounds;
            return BoxBounds(local.center, local.size);
        }
    }

    public partial class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; }
        public float staticFriction { get; set; }
        public float bounciness { get; set; }
    }
}
