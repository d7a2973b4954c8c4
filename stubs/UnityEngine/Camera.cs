// Stand-in for the Unity engine's cameras and screen (UnityEngine): Camera, Screen, SleepTimeout,
// CameraClearFlags, CameraType, LayerMask. Nothing is drawn; a camera holds its
// settings and maps screen and viewport points to the world (it looks down its local +z).
// Own code written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        Nothing = 4
    }

    public enum CameraType
    {
        Game = 1
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // A bit mask of layers; converts to and from int.
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    // The device screen. The host sets width, height and dpi.
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void ResetState()
        {
            width = 1024;
            height = 768;
            dpi = 160f;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        // Vertical field of view in degrees, for perspective cameras.
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public CameraType cameraType { get; set; } = CameraType.Game;
        public RenderTexture targetTexture { get; set; }

        // Recorded by SetReplacementShader; cleared by ResetReplacementShader.
        public Shader ReplacementShader { get; private set; }
        public string ReplacementTag { get; private set; }

        Rect _rect = new Rect(0f, 0f, 1f, 1f);
        float _aspect = -1f;

        // The normalized viewport rect on the screen.
        public Rect rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        // The viewport in screen pixels (the rect clamped to 0..1, times the screen size).
        public Rect pixelRect
        {
            get
            {
                float x0 = Clamp01(_rect.x), x1 = Clamp01(_rect.x + _rect.width);
                float y0 = Clamp01(_rect.y), y1 = Clamp01(_rect.y + _rect.height);
                return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
            }
        }

        // Width over height of the pixel rect, unless a value was set.
        public float aspect
        {
            get
            {
                if (_aspect > 0f) return _aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { _aspect = value; }
        }

        // First enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Scene.Components<Camera>())
                {
                    if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera")
                        return cam;
                }
                return null;
            }
        }

        // Enabled cameras on active objects, by depth (ties keep scene order).
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in Scene.Components<Camera>())
                {
                    if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
                        list.Add(cam);
                }
                Camera[] result = list.ToArray();
                float[] keys = new float[result.Length];
                for (int i = 0; i < keys.Length; i++) keys[i] = result[i].depth;
                // Insertion sort is stable.
                for (int i = 1; i < result.Length; i++)
                {
                    Camera c = result[i];
                    float k = keys[i];
                    int j = i - 1;
                    while (j >= 0 && keys[j] > k)
                    {
                        result[j + 1] = result[j];
                        keys[j + 1] = keys[j];
                        j--;
                    }
                    result[j + 1] = c;
                    keys[j + 1] = k;
                }
                return result;
            }
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            ReplacementShader = shader;
            ReplacementTag = replacementTag;
        }

        public void ResetReplacementShader()
        {
            ReplacementShader = null;
            ReplacementTag = null;
        }

        // Viewport point (0..1 across this camera's rect, z = distance along the view) to world.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic
                ? orthographicSize
                : position.z * MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
            float lx = (position.x * 2f - 1f) * halfHeight * aspect;
            float ly = (position.y * 2f - 1f) * halfHeight;
            Transform t = transform;
            return t.position + t.right * lx + t.up * ly + t.forward * position.z;
        }

        // Screen point in pixels (z = distance along the view) to world.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float vx = r.width > 0f ? (position.x - r.x) / r.width : 0f;
            float vy = r.height > 0f ? (position.y - r.y) / r.height : 0f;
            return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
        }

        // A ray from the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic
                ? transform.forward
                : (ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position).normalized;
            return new Ray(origin, direction);
        }

        static float Clamp01(float v)
        {
            return v < 0f ? 0f : (v > 1f ? 1f : v);
        }
    }
}
