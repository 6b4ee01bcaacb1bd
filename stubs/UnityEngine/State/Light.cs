// Stand-in for UnityEngine.Light, Skybox and RenderSettings: state only.
namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public partial class Light : Behaviour
    {
        private LightType m_Type = LightType.Point;
        private Color m_Color = Color.white;
        private float m_Intensity = 1f;
        private float m_Range = 10f;
        private float m_SpotAngle = 30f;
        private int m_CullingMask = -1;

        public LightType type { get { return m_Type; } set { m_Type = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
        public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
        public LightShadows shadows { get; set; }
        private float m_ShadowStrength = 1f;

        public float shadowStrength { get { return m_ShadowStrength; } set { m_ShadowStrength = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Texture cookie { get; set; }
    }

    public partial class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public static partial class RenderSettings
    {
        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; }
    }
}
