// Stand-in for the Unity engine: keys, mouse buttons, cursor, time, screen and quitting, set by
// the program that runs the frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape, Space, KeypadEnter, LeftShift, Z, X, A, D, S, W,
        LeftArrow, RightArrow, UpArrow, DownArrow,
        Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        Mouse0, Mouse1,
    }

    public enum CursorMode { Auto }

    public enum CursorLockMode { None, Locked }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static Vector2? click;

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// True only in the frame in which the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// "Horizontal" from Left or A and Right or D, "Vertical" from Down or S and Up or W.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
            {
                return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
            }
            return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
        }

        static float Axis(KeyCode negative, KeyCode otherNegative, KeyCode positive, KeyCode otherPositive)
        {
            return (GetKey(positive) || GetKey(otherPositive) ? 1 : 0) - (GetKey(negative) || GetKey(otherNegative) ? 1 : 0);
        }

        /// <summary>
        /// Stand-in only: the key goes down in the next frame and stays held until Release.
        /// </summary>
        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        /// <summary>
        /// Stand-in only: a mouse click at this screen point in the next frame.
        /// </summary>
        public static void Click(Vector2 point)
        {
            click = point;
        }

        internal static void EndFrame()
        {
            down.Clear();
            click = null;
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
        }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static Texture2D texture;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.quit = true;
        }
    }
}
