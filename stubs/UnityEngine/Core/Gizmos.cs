// Stands in for UnityEngine.Gizmos and UnityEngine.GUI: nothing is drawn; values are kept.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static partial class GUI
    {
        public static Color color = Color.white;

        // The texts the last frame's OnGUI drew (the start's "show" prints them).
        public static readonly System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();

        internal static void BeginFrame()
        {
            labels.Clear();
        }

        public static void Label(Rect position, string text)
        {
            labels.Add(text);
        }
    }
}
