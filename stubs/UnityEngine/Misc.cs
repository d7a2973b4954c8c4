// Stand-in for the Unity engine's small services (UnityEngine): Debug (console, kept for the host),
// Application (play mode, platform, Quit and OpenURL recorded), Network.Instantiate (local only, no peers),
// the script attributes and enums. Own code written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Every line logged, and the errors alone, for the host to read.
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Errors.Add(Convert.ToString(message)); Write("error: ", message); }
        public static void LogException(Exception exception) { LogError(exception.ToString()); }

        private static void Write(string kind, object message)
        {
            var line = kind + message;
            Logs.Add(line);
            Console.WriteLine(line);
        }

        internal static void ResetState() { Logs.Clear(); Errors.Clear(); }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;

        // What the scripts asked of the device, for the host to read.
        public static bool QuitCalled { get; private set; }
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void Quit() { QuitCalled = true; }
        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        internal static void ResetState()
        {
            isPlaying = true;
            platform = RuntimePlatform.Android;
            targetFrameRate = -1;
            QuitCalled = false;
            OpenedUrls.Clear();
        }
    }

    public static class Network
    {
        // No peers here: a local Instantiate.
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            return Object.Instantiate(prefab, position, rotation);
        }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    [Flags]
    public enum HideFlags
    {
        HideInHierarchy = 1, HideInInspector = 2, HideAndDontSave = 61
    }

    public enum KeyCode { Escape = 27 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
