// Stand-in for the Unity engine's Time: frame clock advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        #region FIELDS
        private static double _time;
        private static double _unscaledTime;
        #endregion

        #region PROPERTIES
        public static float time
        {
            get { return (float)_time; }
        }

        /// <summary>
        /// Always equals time here; Unity's restarts at each scene load.
        /// </summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)_time; }
        }

        public static float unscaledTime
        {
            get { return (float)_unscaledTime; }
        }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float smoothDeltaTime { get; private set; }

        public static float timeScale { get; set; } = 1.0f;
        #endregion

        #region ENGINE
        internal static void Reset()
        {
            _time = 0.0;
            _unscaledTime = 0.0;
            deltaTime = 0.0f;
            unscaledDeltaTime = 0.0f;
            smoothDeltaTime = 0.0f;
            timeScale = 1.0f;
        }

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            // No cap here; Unity limits deltaTime by maximumDeltaTime.
            deltaTime = unscaled * timeScale;
            _unscaledTime += unscaled;
            _time += deltaTime;
            smoothDeltaTime = Engine.FrameCount <= 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
        }
        #endregion
    }
}
