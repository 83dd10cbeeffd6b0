// Stands in for UnityEngine.Time; the clock advances only by EngineHost.RunFrame(dt), so runs are repeatable.
namespace UnityEngine {
    public static class Time {
        static float s_DeltaTime;
        static float s_Time;
        static float s_UnscaledTime;
        static float s_FixedTime;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        static int s_FrameCount;
        static bool s_InFixedStep;

        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float time { get { return s_InFixedStep ? s_FixedTime : s_Time; } }
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        internal static int frameCount { get { return s_FrameCount; } }

        public static float timeScale {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        /// <summary>
        /// dt is not capped, so deltaTime can be any size, while Unity limits deltaTime to
        /// Time.maximumDeltaTime.
        /// </summary>
        internal static void BeginFrame(float dt) {
            if (dt < 0f) dt = 0f;
            s_FrameCount++;
            s_UnscaledTime += dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void BeginFixedStep() {
            s_FixedTime += s_FixedDeltaTime;
            s_InFixedStep = true;
        }

        internal static void EndFixedStep() { s_InFixedStep = false; }

        internal static void Reset() {
            s_DeltaTime = 0f;
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_FixedTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
