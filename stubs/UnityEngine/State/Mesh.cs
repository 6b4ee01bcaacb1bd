// Stand-in for UnityEngine.Mesh and MeshFilter: geometry arrays held in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector4[] m_Tangents = new Vector4[0];
        private Vector2[] m_Uv = new Vector2[0];
        private Vector2[] m_Uv2 = new Vector2[0];
        private Color[] m_Colors = new Color[0];
        private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        private Bounds m_Bounds;

        public Mesh()
        {
            name = "";
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])m_Tangents.Clone(); }
            set { m_Tangents = value == null ? new Vector4[0] : (Vector4[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])m_Uv2.Clone(); }
            set { m_Uv2 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] sub in m_SubMeshes)
                {
                    all.AddRange(sub);
                }
                return all.ToArray();
            }
            set
            {
                // Indices are stored without checks, unlike Unity, which rejects triangles that
                // refer to vertices out of range.
                m_SubMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
            }
        }

        public int vertexCount { get { return m_Vertices.Length; } }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                while (m_SubMeshes.Count > value && m_SubMeshes.Count > 1) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
            }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])m_SubMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            subMeshCount = System.Math.Max(subMeshCount, submesh + 1);
            m_SubMeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_Uv = new Vector2[0];
            m_Uv2 = new Vector2[0];
            m_Colors = new Color[0];
            m_SubMeshes = new List<int[]> { new int[0] };
            m_Bounds = new Bounds();
        }

        public void Clear(bool keepVertexLayout)
        {
            Clear();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices)
            {
                b.Encapsulate(v);
            }
            m_Bounds = b;
        }

        // Smooth normals: each vertex gets the normalized sum of its triangles' face normals.
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_Vertices.Length];
            int[] tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i];
                int b = tris[i + 1];
                int c = tris[i + 2];
                if (a >= normals.Length || b >= normals.Length || c >= normals.Length) continue;
                Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_Normals = normals;
        }

        public void Optimize()
        {
        }

        public void MarkDynamic()
        {
        }

        /// <summary>
        /// This stub does nothing here, whereas Unity sends the data to the GPU and can drop the
        /// readable copy.
        /// </summary>
        public void UploadMeshData(bool markNoLogerReadable)
        {
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // The filter's mesh (the same object as sharedMesh here); an empty one is made if there is none.
        public Mesh mesh
        {
            get
            {
                // Unity gives each filter its own copy of the shared mesh on first access; here
                // edits reach every user of the shared mesh.
                if (sharedMesh == null) sharedMesh = new Mesh();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
