// Stand-in for UnityEngine.Camera: view state and the point conversions of a perspective or orthographic camera, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public partial class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private float m_Near = 0.3f;
        private float m_Far = 1000f;
        private float m_OrthographicSize = 5f;
        private int m_CullingMask = -1;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private float m_Aspect = -1f;
        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        private Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public bool orthographic { get; set; }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get; set; }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public bool useOcclusionCulling { get; set; }
        public bool hdr { get; set; }

        // Normalized viewport rectangle.
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        public void ResetAspect()
        {
            m_Aspect = -1f;
        }

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Always null in this stub, unlike Unity, which returns the camera being rendered while
        /// render callbacks run.
        /// </summary>
        public static Camera current { get { return null; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled) cameras.Add(c);
                }
                cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
                return cameras.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        /// <summary>
        /// Render has an empty body in this stub, so nothing is drawn into targetTexture or the
        /// screen, whereas Unity renders the camera's view when this is called.
        /// </summary>
        public void Render()
        {
        }

        // Half the view's height and width at distance z in front of the camera.
        private void HalfSize(float z, out float halfW, out float halfH)
        {
            halfH = orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfW;
            float halfH;
            HalfSize(local.z, out halfW, out halfH);
            if (halfW == 0f || halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * halfW), 0.5f + local.y / (2f * halfH), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfW;
            float halfH;
            HalfSize(position.z, out halfW, out halfH);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width > 0f ? (position.x - r.x) / r.width : 0f, r.height > 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        // A ray from the near plane through the viewport point.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
            if (orthographic) return new Ray(near, transform.rotation * Vector3.forward);
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float halfW = m_OrthographicSize * aspect;
                    return Matrix4x4.Ortho(-halfW, halfW, -m_OrthographicSize, m_OrthographicSize, m_Near, m_Far);
                }
                return Matrix4x4.Perspective(m_FieldOfView, aspect, m_Near, m_Far);
            }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 world = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * world.inverse;
            }
        }

        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
    }
}
