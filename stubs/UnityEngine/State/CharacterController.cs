// Stand-in for UnityEngine.CharacterController: a capsule collider whose Move/SimpleMove move the transform (always grounded).
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
        CollidedSides = 1,
        CollidedAbove = 2,
        CollidedBelow = 4
    }

    public partial class CharacterController : Collider
    {
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private float m_StepOffset = 0.3f;
        private float m_SlopeLimit = 45f;

        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public float stepOffset { get { return m_StepOffset; } set { m_StepOffset = value; } }
        public float slopeLimit { get { return m_SlopeLimit; } set { m_SlopeLimit = value; } }
        private bool m_DetectCollisions = true;

        public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }
        /// <summary>
        /// Always true in this stub, while Unity reports whether the last Move touched ground.
        /// </summary>
        public bool isGrounded { get { return true; } }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds ComputeBounds()
        {
            Vector3 size = new Vector3(m_Radius * 2f, System.Math.Max(m_Height, m_Radius * 2f), m_Radius * 2f);
            return BoxBounds(center, size);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            // No collision sweep is done, so the transform moves the full motion and Below is
            // always reported; Unity stops the capsule at colliders.
            transform.position = transform.position + motion;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? motion / dt : Vector3.zero;
            collisionFlags = CollisionFlags.Below;
            return collisionFlags;
        }

        // Moves at speed (units per second) for this frame's time; y is ignored, the controller stays grounded.
        public bool SimpleMove(Vector3 speed)
        {
            speed.y = 0f;
            Move(speed * Time.deltaTime);
            velocity = speed;
            return true;
        }
    }
}
