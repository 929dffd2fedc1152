// Stand-in for Unity's Input, Touch and TouchPhase (UnityEngine): mouse and touch state set by the
// host through UnityHost.SetMouse / SetTouches.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static Vector3 _mousePosition;
        private static bool _mouseHeld;
        private static bool _mouseDownThisFrame;
        private static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get { return _mousePosition; } }

        public static int touchCount { get { return _touches.Length; } }

        // Only the left button (0) is modelled.
        public static bool GetMouseButton(int button)
        {
            return button == 0 && _mouseHeld;
        }

        // True only in the frame in which the host pressed the button.
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _mouseDownThisFrame;
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= _touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return _touches[index];
        }

        internal static void InternalSetMouse(Vector3 position, bool down)
        {
            _mousePosition = position;
            if (down && !_mouseHeld)
            {
                _mouseDownThisFrame = true;
            }
            _mouseHeld = down;
        }

        internal static void InternalSetTouches(Touch[] touches)
        {
            _touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        // Called by the core at the end of each frame: the press edge lasts one frame.
        internal static void InternalEndFrame()
        {
            _mouseDownThisFrame = false;
        }
    }
}
