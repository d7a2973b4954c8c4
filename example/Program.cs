// The host's part for the letter puzzle: builds the scene in code on the engine stand-in, drags the
// piece onto its slot with a finger and steps frames until it has snapped. Exits 0 when it snapped.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Screen.width = 1024;
        Screen.height = 768;

        // Orthographic main camera: one world unit per pixel, with the AudioSource the pieces play on.
        var camGo = new GameObject("Main Camera") { tag = "MainCamera" };
        camGo.transform.position = new Vector3(0, 0, -100);
        var cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 384;
        camGo.AddComponent<AudioSource>();

        new GameObject("InputMT").AddComponent<InputMT>();
        new GameObject("Shadow2DManager").AddComponent<Shadow2DManager>();
        var planeGo = new GameObject("ShadowPlane");
        planeGo.transform.position = new Vector3(0, 0, 10);
        planeGo.AddComponent<Camera>().orthographic = true;
        planeGo.AddComponent<Shadow2DPlane>();

        // The letter: its FSM moves to "Added" on "Add"; its children are the piece, the slot and the help hand.
        var letter = new GameObject("A");
        letter.AddComponent<BoolVar>().Value = true;
        var fsm = letter.AddComponent<PlayMakerFSM>();
        fsm.AddState("Wait");
        fsm.AddState("Added");
        fsm.AddTransition("Wait", "Add", "Added");

        var piece = new GameObject("bA");
        piece.transform.parent = letter.transform;
        piece.transform.position = new Vector3(-200, 0, 0);
        var square = new[] { new Vector3(-50, -50, 0), new Vector3(50, -50, 0), new Vector3(50, 50, 0), new Vector3(-50, 50, 0) };
        piece.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = square };
        piece.AddComponent<MeshRenderer>();
        piece.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-50, -50), new Vector2(50, -50), new Vector2(50, 50), new Vector2(-50, 50) };
        piece.AddComponent<Shadow2DCaster>();
        var controller = piece.AddComponent<ControllerForLetterParts>();
        controller.lockDistance = 30;
        controller._maxsize = 20;
        controller.LockSound = AudioClip.Create("lock", 4410, 1, 44100, false);
        controller.GoBackSound = AudioClip.Create("goback", 4410, 1, 44100, false);

        var slot = new GameObject("SA");
        slot.transform.parent = letter.transform;
        slot.transform.position = new Vector3(200, 0, 0);
        var hand = new GameObject("HELP_HAND");
        hand.transform.parent = letter.transform;

        Console.WriteLine("settings: edition " + AppSettings.Instance.appInfo.ActiveAppType + ", bundle " + AppSettings.Instance.appInfo.BundleIdentifier);

        // A finger presses the piece, drags it across to the slot and lifts there.
        Input.touchSupported = true;
        Frames.Step();
        var from = new Vector2(312, 384);
        var to = new Vector2(712, 390);
        Input.SetTouches(new Touch(0, TouchPhase.Began, from, Vector2.zero));
        Frames.Step();
        Report(1, piece, slot, fsm, controller);
        for (int i = 1; i <= 10; i++)
        {
            var pos = Vector2.Lerp(from, to, i / 10f);
            Input.SetTouches(new Touch(0, TouchPhase.Moved, pos, (to - from) / 10f));
            Frames.Step();
        }
        Report(2, piece, slot, fsm, controller);
        Input.SetTouches(new Touch(0, TouchPhase.Ended, to, Vector2.zero));
        Frames.Step();
        Input.SetTouches();
        Report(3, piece, slot, fsm, controller);

        int frames = 0;
        while (fsm.ActiveStateName != "Added" && frames < 600) { Frames.Step(); frames++; }
        Report(4, piece, slot, fsm, controller);

        bool snapped = slot == null && fsm.ActiveStateName == "Added" && !controller.enabled
            && (piece.transform.position - new Vector3(200, 0, 0)).sqrMagnitude < 0.01f
            && camGo.GetComponent<AudioSource>().OneShots.Count == 1;
        Console.WriteLine(snapped ? "the piece snapped onto its slot after " + frames + " frames" : "the piece did not snap");
        return snapped ? 0 : 1;
    }

    private static void Report(int step, GameObject piece, GameObject slot, PlayMakerFSM fsm, ControllerForLetterParts c)
    {
        Console.WriteLine("step " + step + ": piece " + c._state + " at " + piece.transform.position
            + ", shadow " + c._shadow + ", slot " + (slot == null ? "gone" : "there") + ", letter FSM in " + fsm.ActiveStateName);
    }
}
