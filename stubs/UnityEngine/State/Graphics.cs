// Stand-in for UnityEngine.Graphics and GL: drawing calls that draw nothing.
namespace UnityEngine
{
    public static partial class Graphics
    {
        /// <summary>
        /// Like every Graphics and GL call in this stub, this Blit has an empty body: nothing is
        /// copied into dest, drawn or put into GL state, whereas Unity does this GPU work.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
        }

        public static void Blit(Texture source, Material mat)
        {
        }

        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation)
        {
        }

        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation, int materialIndex)
        {
        }

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
        }

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
        {
        }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
        }

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
        }
    }

    public static partial class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadOrtho()
        {
        }

        public static void LoadIdentity()
        {
        }

        public static void LoadPixelMatrix()
        {
        }

        public static void MultMatrix(Matrix4x4 mat)
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }

        public static void Vertex(Vector3 v)
        {
        }

        public static void TexCoord2(float x, float y)
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }

        public static void Viewport(Rect pixelRect)
        {
        }

        public static void IssuePluginEvent(int eventID)
        {
        }
    }
}
