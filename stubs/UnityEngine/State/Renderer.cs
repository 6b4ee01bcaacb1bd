// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer: state only, no drawing.
namespace UnityEngine
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }

    public partial class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Kept apart from shadowCastingMode here, and both start off; in Unity setting castShadows
        /// sets shadowCastingMode to On or Off, and new renderers cast shadows.
        /// </summary>
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; }
        public int lightmapIndex { get; set; }

        // Drawn if it were a real player: enabled and on an active object.
        public bool isVisible
        {
            // No camera is checked in this stub, whereas Unity's isVisible is true only while some
            // camera renders the renderer.
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
            }
        }

        // As in Unity: the first use copies the shared materials (unless they are this renderer's own copies already),
        // so changes stay with this renderer.
        public Material material
        {
            get
            {
                MakeInstances();
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                MakeInstances();
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        private void MakeInstances()
        {
            if (m_Materials.Length == 0) m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) };
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Material source = m_Materials[i];
                if (source != null && ReferenceEquals(source.m_InstanceOwner, this)) continue;
                if (source == null) source = new Material(Shader.Find("Diffuse"));
                Material copy = new Material(source);
                copy.name = source.name + " (Instance)";
                copy.m_InstanceOwner = this;
                m_Materials[i] = copy;
            }
        }

        internal virtual Mesh BoundsMesh
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
        }

        // World bounds of the mesh (a unit box if there is none) under the transform.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                Bounds local = mesh != null && mesh.vertexCount > 0 ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Transform t = transform;
                Bounds result = new Bounds(t.position + t.rotation * Vector3.Scale(t.lossyScale, local.center), Vector3.zero);
                Vector3 half = local.extents;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3(
                        (i & 1) == 0 ? -half.x : half.x,
                        (i & 2) == 0 ? -half.y : half.y,
                        (i & 4) == 0 ? -half.z : half.z);
                    result.Encapsulate(t.position + t.rotation * Vector3.Scale(t.lossyScale, local.center + corner));
                }
                return result;
            }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public enum SkinQuality
    {
        Auto = 0,
        Bone1 = 1,
        Bones2 = 2,
        Bones4 = 4
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
        private Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public SkinQuality quality { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get; set; }

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }

        /// <summary>
        /// Bounds come from the shared mesh's rest pose under this transform, since localBounds,
        /// rootBone and bones are not read; Unity bases skinned bounds on the bones.
        /// </summary>
        internal override Mesh BoundsMesh { get { return sharedMesh; } }

        /// <summary>
        /// Copies the unskinned shared mesh, whereas Unity bakes the current skinned pose.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh == null) return;
            mesh.Clear();
            mesh.vertices = sharedMesh.vertices;
            mesh.normals = sharedMesh.normals;
            mesh.uv = sharedMesh.uv;
            mesh.triangles = sharedMesh.triangles;
        }
    }
}
