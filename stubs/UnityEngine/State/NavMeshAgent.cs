// Stand-in for UnityEngine.NavMeshAgent: moves its transform straight at the destination at its speed each frame (no mesh, no obstacles).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class NavMeshAgent : Behaviour
    {
        private float m_Speed = 3.5f;
        private float m_AngularSpeed = 120f;
        private float m_Acceleration = 8f;
        private bool m_HasPath;
        private bool m_Stopped;
        private Vector3 m_Destination;
        private Vector3 m_Velocity;
        private bool m_UpdatePosition = true;
        private bool m_UpdateRotation = true;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
        public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; }
        public float radius { get; set; }
        public float height { get; set; }
        public float baseOffset { get; set; }
        public bool updatePosition { get { return m_UpdatePosition; } set { m_UpdatePosition = value; } }
        public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
        public bool hasPath { get { return m_HasPath; } }
        /// <summary>
        /// Always false in this stub, whereas Unity can report true after SetDestination while the
        /// path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        /// <summary>
        /// Always true in this stub, whereas Unity gives false when the agent is not placed on a
        /// NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return true; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }

        public bool isStopped
        {
            get { return m_Stopped; }
            set { m_Stopped = value; }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        // Straight-line distance left to the destination (0 with no path).
        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        /// <summary>
        /// Always accepts the target and returns true, whereas Unity returns false when the
        /// destination cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void Stop()
        {
            m_Stopped = true;
            m_Velocity = Vector3.zero;
        }

        public void Stop(bool stopUpdates)
        {
            Stop();
        }

        public void Resume()
        {
            m_Stopped = false;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        // One frame of movement for every enabled agent on an active object (called from the player loop's physics step).
        internal static void StepAll(float deltaTime)
        {
            List<NavMeshAgent> agents = new List<NavMeshAgent>(Object.FindObjectsOfType<NavMeshAgent>());
            foreach (NavMeshAgent agent in agents)
            {
                if (agent != null && agent.enabled) agent.Step(deltaTime);
            }
        }

        private void Step(float deltaTime)
        {
            if (!m_HasPath || m_Stopped || deltaTime <= 0f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = m_Destination - position;
            float distance = toTarget.magnitude;
            if (distance <= Mathf.Max(stoppingDistance, 0.0001f))
            {
                m_Velocity = Vector3.zero;
                return;
            }
            float stepLength = Mathf.Min(m_Speed * deltaTime, distance - stoppingDistance);
            Vector3 dir = toTarget / distance;
            // Velocity jumps straight to full speed and the agent turns at once, since
            // acceleration, angularSpeed and autoBraking are not read; Unity ramps speed up with
            // acceleration and turns at angularSpeed.
            m_Velocity = dir * m_Speed;
            if (m_UpdatePosition) transform.position = position + dir * stepLength;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1E-06f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
