// Stands in for UnityEngine.Time: the clock advances only when the host steps a frame.
namespace UnityEngine
{
    public static partial class Time
    {
        static float s_Time;
        static float s_DeltaTime;
        static float s_UnscaledTime;
        static float s_UnscaledDeltaTime;
        static float s_FixedTime;
        static float s_LevelLoadTime;
        static bool s_InFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// BeginFrame never clamps the step to maximumDeltaTime, unlike Unity, where deltaTime is
        /// capped at this value.
        /// </summary>
        public static float maximumDeltaTime = 1f / 3f;

        public static float time
        {
            get { return s_InFixedStep ? s_FixedTime : s_Time; }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float fixedTime
        {
            get { return s_FixedTime; }
        }

        // The stepped clock, unscaled (not the wall clock, so runs are repeatable).
        public static float realtimeSinceStartup
        {
            get { return s_UnscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return s_Time - s_LevelLoadTime; }
        }

        public static int frameCount { get; private set; }

        public static float smoothDeltaTime
        {
            // This returns the raw scaled step of the last frame, unlike Unity, which smooths
            // deltaTime over several frames.
            get { return s_DeltaTime; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            s_DeltaTime = dt * timeScale;
            s_Time += s_DeltaTime;
        }

        internal static void BeginFixedStep()
        {
            s_FixedTime += fixedDeltaTime;
            s_InFixedStep = true;
        }

        internal static void EndFixedStep()
        {
            s_InFixedStep = false;
        }

        internal static void LevelLoaded()
        {
            s_LevelLoadTime = s_Time;
        }

        internal static void ResetTime()
        {
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_UnscaledTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FixedTime = 0f;
            s_LevelLoadTime = 0f;
            s_InFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
