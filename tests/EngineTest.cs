using System;
using UnityEngine;
using Xunit;

// The engine stand-in is static, like Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts on an empty scene with the engine's static state cleared.
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() { Frames.Reset(); }

        public void Dispose() { Frames.Reset(); }

        // An orthographic main camera looking down +z, 1024x768 pixels.
        protected static Camera MainCamera(float size = 5f)
        {
            var go = new GameObject("Main Camera") { tag = "MainCamera" };
            go.transform.position = new Vector3(0, 0, -10);
            var cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = size;
            return cam;
        }
    }
}
