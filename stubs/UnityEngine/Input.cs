// Stand-in for Unity's Input, Touch and Screen: what the host set for the current frame (touches, mouse, keys); a 2208x1242 screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen has a fixed size in this stub, where Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 2208; } }
        public static int height { get { return 1242; } }
    }

    public static class Input
    {
        static Touch[] pendingTouches, current = new Touch[0];
        static readonly HashSet<string> held = new HashSet<string>(), pendingDown = new HashSet<string>(), pendingUp = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static bool mouseHeld, mouseDown, mouseUp, pendingMouseDown, pendingMouseUp;

        public static Touch[] touches { get { return current; } }
        public static int touchCount { get { return current.Length; } }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is simulated, so other buttons always give false, where Unity also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>
        /// Any string works as a key name here, where Unity throws for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetKeyUp(string name) { return up.Contains(name); }

        public static void SetTouches(params Touch[] t) { pendingTouches = t; }
        public static void PressKey(string key) { held.Add(key); pendingDown.Add(key); }
        public static void ReleaseKey(string key) { held.Remove(key); pendingUp.Add(key); }
        public static void SetMouse(Vector3 position, bool isDown)
        {
            mousePosition = position;
            if (isDown && !mouseHeld) pendingMouseDown = true;
            if (!isDown && mouseHeld) pendingMouseUp = true;
            mouseHeld = isDown;
        }

        internal static void BeginFrame()
        {
            current = pendingTouches ?? new Touch[0];
            pendingTouches = null;
            down = new HashSet<string>(pendingDown); pendingDown.Clear();
            up = new HashSet<string>(pendingUp); pendingUp.Clear();
            mouseDown = pendingMouseDown; mouseUp = pendingMouseUp;
            pendingMouseDown = pendingMouseUp = false;
        }

        internal static void Reset()
        {
            pendingTouches = null; current = new Touch[0];
            held.Clear(); pendingDown.Clear(); pendingUp.Clear(); down.Clear(); up.Clear();
            mouseHeld = mouseDown = mouseUp = pendingMouseDown = pendingMouseUp = false;
            mousePosition = Vector3.zero;
        }
    }
}
