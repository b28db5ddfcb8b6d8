/* Stands in for Unity's Debug: the messages go to the host's log (EngineHost.Log). */
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has LogFormat, Assert and overloads taking a context object, which this stub
    /// lacks.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            EngineHost.Log("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            EngineHost.Log("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Log("Exception: " + exception);
        }
    }
}
