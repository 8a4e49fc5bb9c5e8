// Stand-in for the Unity engine: Input (taps and key releases injected by the host through Engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static bool tapQueued, tapNow;
        static Vector3 queuedPosition, mouse;
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

        internal static void QueueTap(float x, float y)
        {
            lock (queuedKeys) { tapQueued = true; queuedPosition = new Vector3(x, y, 0); }
        }

        internal static void QueueKeyUp(KeyCode k)
        {
            lock (queuedKeys) queuedKeys.Add(k);
        }

        internal static void BeginFrame()
        {
            lock (queuedKeys)
            {
                tapNow = tapQueued;
                if (tapQueued) mouse = queuedPosition;
                tapQueued = false;
                keysNow.UnionWith(queuedKeys);
                queuedKeys.Clear();
            }
        }

        internal static void EndFrame()
        {
            tapNow = false;
            keysNow.Clear();
        }

        internal static void Clear()
        {
            lock (queuedKeys) { tapQueued = false; queuedKeys.Clear(); }
            EndFrame();
            mouse = Vector3.zero;
        }

        /// <summary>The last tapped point (kept after the tap, as the mouse stays where it was).</summary>
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && tapNow;
        /// <summary>
        /// Only a single Began touch in the frame of a tap, and none otherwise; Unity reports each
        /// finger, with Moved, Stationary and Ended phases over later frames.
        /// </summary>
        public static Touch[] touches => tapNow
            ? new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(mouse.x, mouse.y) } }
            : new Touch[0];
        public static bool GetKeyUp(KeyCode key) => keysNow.Contains(key);
    }
}
