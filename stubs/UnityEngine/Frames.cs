// Stand-in for the Unity engine's player loop (UnityEngine): the host steps frames with Frames.Step and
// clears the scene and the engine's static state with Frames.Reset. Time is the engine's clock.
// Own code written from the project's callers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Frames
    {
        // One frame, in Unity's order; dt is the frame's unscaled duration in seconds.
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            var scripts = Scene.Components<MonoBehaviour>();
            foreach (var b in scripts)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Messages.Call(b, "Start"); }
            foreach (var c in Scene.Components<Component>())
                if (!c.destroyed && c.gameObject.activeInHierarchy) c.EngineFixedStep(Time.deltaTime);
            // FixedUpdate runs exactly once per step here, with Time.deltaTime still the frame's
            // scaled step. Unity instead runs it zero or more times per frame on the fixed
            // timestep (Time.fixedDeltaTime).
            Send(scripts, "FixedUpdate");
            Send(scripts, "Update");
            foreach (var b in scripts) RunTimers(b, false);
            foreach (var c in Scene.Components<Component>())
                if (!c.destroyed && c.gameObject.activeInHierarchy) c.EngineFrame(Time.deltaTime);
            Send(scripts, "LateUpdate");
            var cameras = Scene.Components<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToList();
            foreach (var cam in cameras)
            {
                var own = cam.gameObject.components.OfType<MonoBehaviour>().ToList();
                Send(own, "OnPreRender");
                Send(own, "OnPostRender");
            }
            // OnGUI is sent once per step here, unlike Unity, which may call it several times in
            // one frame, once per GUI event.
            Send(Scene.Components<MonoBehaviour>(), "OnGUI");
            foreach (var b in Scene.Components<MonoBehaviour>()) RunTimers(b, true);
            Scene.ProcessDestroys();
        }

        public static void Steps(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }

        // Clears the scene (OnDisable/OnDestroy as on unload) and every stand-in's static state.
        public static void Reset()
        {
            Scene.Clear();
            Time.ResetState();
            Input.ResetState();
            Screen.ResetState();
            Resources.ResetState();
            Application.ResetState();
            Random.ResetState();
            GL.ResetState();
            Debug.ResetState();
            UnityEngine.Analytics.Analytics.ResetState();
            OneSignal.ResetState();
            SysUtilsProxy.ResetState();
            Messenger.ResetState();
        }

        private static void Send(IEnumerable<MonoBehaviour> scripts, string message)
        {
            foreach (var b in scripts)
                if (b.isActiveAndEnabled) Messages.Call(b, message);
        }

        // Due Invoke calls and coroutines; endOfFrame picks those waiting for WaitForEndOfFrame.
        private static void RunTimers(MonoBehaviour b, bool endOfFrame)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!endOfFrame)
            {
                var due = b.invokes.Where(i => i.Key <= Time.time + 1e-5f).ToList();
                foreach (var i in due)
                {
                    b.invokes.Remove(i);
                    var m = Messages.Find(b.GetType(), i.Value, 0);
                    if (m != null) Messages.Invoke(b, m, new object[0]);
                    else Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + i.Value + " couldn't be called.");
                }
            }
            foreach (var co in b.coroutines.ToList())
                if (co.Ready(endOfFrame)) co.Advance();
            b.coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            // realtimeSinceStartup grows only by the step handed to Frames.Step, ignoring
            // timeScale. In Unity it follows the wall clock.
            realtimeSinceStartup += dt;
            smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
            frameCount++;
        }

        internal static void ResetState()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = smoothDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
