/* Stands in for Unity's Application and SystemInfo: paths come from the host (EngineHost);
   Quit and OpenURL only log, as there is no device here; SystemInfo answers plain constants. */
namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return EngineHost.DataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get { return EngineHost.PersistentDataPath; }
        }

        /* The scripts run only in the player here, never in an editor. */
        public static bool isPlaying
        {
            get { return true; }
        }

        public static string loadedLevelName
        {
            get { return PlayerLoop.sceneName; }
        }

        /// <summary>
        /// A fixed name here, while Unity gives the identifier set for the built app.
        /// </summary>
        public static string bundleIdentifier
        {
            get { return "com.example.runner"; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    /// <summary>
    /// Fixed values here, the same on every run, while Unity reports the device's own.
    /// </summary>
    public static class SystemInfo
    {
        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "OpenGL ES 3.0"; }
        }

        public static Rendering.GraphicsDeviceType graphicsDeviceType
        {
            get { return Rendering.GraphicsDeviceType.OpenGLES3; }
        }

        public static int graphicsMemorySize
        {
            get { return 1024; }
        }

        public static int systemMemorySize
        {
            get { return 4096; }
        }

        public static int processorCount
        {
            get { return 8; }
        }

        public static int processorFrequency
        {
            get { return 2000; }
        }

        public static string processorType
        {
            get { return "ARMv8"; }
        }
    }
}
