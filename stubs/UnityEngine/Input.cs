// Stand-in for the Unity engine's input (UnityEngine): Input, Touch, TouchPhase. The host sets the
// mouse, touches, keys and tilt between frames; Down/Up edges are derived at the start of each frame.
// Own code written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }

        public Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition)
        {
            this.fingerId = fingerId;
            this.phase = phase;
            this.position = position;
            this.deltaPosition = deltaPosition;
            deltaTime = 0f;
        }
    }

    public static class Input
    {
        const int ButtonCount = 3;

        // Host state, changed between frames.
        static readonly bool[] hostButtons = new bool[ButtonCount];
        static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        // This frame's sample and the previous frame's, taken by BeginFrame.
        static readonly bool[] frameButtons = new bool[ButtonCount];
        static readonly bool[] prevButtons = new bool[ButtonCount];
        static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();

        // Host: the pointer position in screen pixels.
        public static Vector3 mousePosition { get; set; }
        // Host: whether the device has a touch screen (false: mouse, as in the editor).
        public static bool touchSupported { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        // Host: the device tilt.
        public static Vector3 acceleration { get; set; }

        // Host: moves the pointer and holds or releases the left button.
        public static void SetMouse(Vector3 position, bool leftDown)
        {
            mousePosition = position;
            hostButtons[0] = leftDown;
        }

        // Host: holds or releases a key from the next frame on.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) hostKeys.Add(key);
            else hostKeys.Remove(key);
        }

        // Host: the touches on the screen, kept until set again (the host moves their phases).
        public static void SetTouches(params Touch[] touches)
        {
            touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        public static int touchCount { get { return touchList.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Length) throw new ArgumentException("Index out of bounds.");
            // The time since the touch last changed: the host's value, else this frame's time step.
            Touch touch = touchList[index];
            if (touch.deltaTime == 0f) touch.deltaTime = Time.deltaTime;
            return touch;
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < ButtonCount && frameButtons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < ButtonCount && frameButtons[button] && !prevButtons[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < ButtonCount && !frameButtons[button] && prevButtons[button];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !frameKeys.Contains(key) && prevKeys.Contains(key);
        }

        // Called by Frames.Step first thing each frame: samples the host state, so edges last one frame.
        internal static void BeginFrame()
        {
            for (int i = 0; i < ButtonCount; i++)
            {
                prevButtons[i] = frameButtons[i];
                frameButtons[i] = hostButtons[i];
            }
            HashSet<KeyCode> swap = prevKeys;
            prevKeys = frameKeys;
            frameKeys = swap;
            frameKeys.Clear();
            frameKeys.UnionWith(hostKeys);
        }

        internal static void ResetState()
        {
            Array.Clear(hostButtons, 0, ButtonCount);
            Array.Clear(frameButtons, 0, ButtonCount);
            Array.Clear(prevButtons, 0, ButtonCount);
            hostKeys.Clear();
            frameKeys.Clear();
            prevKeys.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
            touchSupported = false;
            multiTouchEnabled = true;
            acceleration = Vector3.zero;
        }
    }
}
