/* Stands in for Unity's Time: the clock of the player loop (EngineHost.Frame advances it). */
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameTime;
        internal static float frameDelta;
        internal static float smoothDelta;
        internal static bool inFixedStep;
        internal static int frameCount;
        private static float fixedDelta = 0.02f;

        public static float time
        {
            // Gives the frame time even during fixed steps here; Unity gives fixedTime there.
            get { return frameTime; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDelta : frameDelta; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            set { fixedDelta = value; }
        }

        public static float smoothDeltaTime
        {
            get { return smoothDelta; }
        }
    }
}
