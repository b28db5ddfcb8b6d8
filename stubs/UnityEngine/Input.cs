/* Stands in for Unity's Input: keys come from the host (EngineHost.KeyDown/KeyUp); there is no
   touch screen or mouse here, so those members answer "nothing pressed". */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /* A key pressed and released before the same frame goes down in it and up in the next. */
        internal static void NewFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in new List<KeyCode>(pendingUp))
            {
                if (!pendingDown.Contains(k))
                {
                    pendingUp.Remove(k);
                    up.Add(k);
                }
            }
            foreach (KeyCode k in pendingDown)
            {
                down.Add(k);
            }
            pendingDown.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            // Any index gives a default Touch here (zero delta, phase Began), whereas Unity throws
            // for an index at or past touchCount.
            return new Touch();
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }
    }
}
