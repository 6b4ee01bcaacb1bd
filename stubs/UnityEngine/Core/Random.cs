// Stands in for UnityEngine.Random: one seeded generator.
namespace UnityEngine
{
    public static partial class Random
    {
        static System.Random s_Random = new System.Random();
        static int s_Seed;

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                // Seeding restarts System.Random, so a seed gives other numbers than Unity's
                // generator does.
                s_Random = new System.Random(value);
            }
        }

        // A float between min and max, both included.
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        // An int from min (included) to max (excluded); min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get { return insideUnitSphere.normalized; }
        }

        public static Quaternion rotation
        {
            // Uniform Euler angles do not spread evenly over orientations, unlike Unity's
            // rotation.
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
