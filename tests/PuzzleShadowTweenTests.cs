/*
 * Runs a letter puzzle, 2D shadow casters and planes, and several tween components through stepped
 * frames and fake touches, then asserts the poses, states, events and sounds each should reach.
 * Puzzle builds the letter scene from Child and Piece, and Plane and Caster build the shadow
 * scenes. Drag and Lift feed touches one frame at a time through Input.SetTouches and Frames.Step.
 * Every test builds its own objects and then advances time, so each assertion holds only after the
 * frames stepped before it. Puzzle sets the fields audio and letter, and only the two puzzle tests
 * read them.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using S = ControllerForLetterParts.singlestate;
using V = UnityEngine.Vector3;

namespace Game.Tests
{
    // Letter puzzle, 2D shadows and tweens.
    public class PuzzleShadowTweenTests : EngineTest
    {
        AudioSource audio;
        PlayMakerFSM letter;
        /// <summary>
        /// Two separate one-sample clips, so the OneShots assertions can tell the lock sound from
        /// the go-back sound.
        /// </summary>
        AudioClip lockClip = AudioClip.Create("lock", 1, 1, 1, false), backClip = AudioClip.Create("back", 1, 1, 1, false);

        // Letter "A": pieces bA (-200,0), bB (-200,200), slots SA (200,0), SB (200,200), help hand; 1 unit a pixel.
        ControllerForLetterParts[] Puzzle()
        {
            // helpLock is static, so it would carry its value over from an earlier test in the
            // same run; it is reset here.
            ControllerForLetterParts.helpLock = false;
            Input.touchSupported = true;
            // The tests read the played clips from this source's OneShots list.
            audio = MainCamera(384).gameObject.AddComponent<AudioSource>();
            new GameObject("InputMT").AddComponent<InputMT>();
            new GameObject("M").AddComponent<Shadow2DManager>();
            // A shadow plane at z 10 with no caster; Plane returns early when the caster is null.
            Plane(10, null);
            var go = new GameObject("A");
            go.AddComponent<BoolVar>().Value = true;
            letter = go.AddComponent<PlayMakerFSM>();
            letter.AddState("Wait");
            letter.AddState("Added");
            // Add is the only event, and its transition is the only one, so reaching Added proves
            // the letter received Add.
            letter.AddTransition("Wait", "Add", "Added");
            // Both pieces start at x -200, bA at y 0 and bB at y 200, so each is 400 left of its
            // slot.
            var p = new[] { Piece(go, "bA", 0), Piece(go, "bB", 200) };
            Child(go, "SA", 200, 0);
            Child(go, "SB", 200, 200);
            // The letter sits at the origin, so the hand's local (0,-300) is also the world spot
            // the help test expects while idle.
            Child(go, "HELP_HAND", 0, -300);
            Frames.Steps(2);
            return p;
        }

        /// <summary>
        /// Makes a named object at a local position, under a parent if one is given, with a mesh
        /// spanning (0,0,0) to (1,1,1). Assigning transform.parent keeps the world pose, so a
        /// scaled parent leaves the child with the inverse local scale. The caster test relies on
        /// this.
        /// </summary>
        static GameObject Child(GameObject parent, string name, float x, float y)
        {
            var go = new GameObject(name);
            go.transform.parent = parent == null ? null : parent.transform;
            go.transform.localPosition = new V(x, y, 0);
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { V.zero, V.one } };
            return go;
        }

        /// <summary>
        /// Builds a piece at x -200 and the given y. It gets a renderer, a 100 by 100 square
        /// collider centred on it, a shadow caster, and a controller with lockDistance 30 and
        /// _maxsize 20, the values the drag assertions check.
        /// </summary>
        ControllerForLetterParts Piece(GameObject letter, string name, float y)
        {
            var go = Child(letter, name, -200, y);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-50, -50), new Vector2(50, -50), new Vector2(50, 50), new Vector2(-50, 50) };
            go.AddComponent<Shadow2DCaster>();
            var c = go.AddComponent<ControllerForLetterParts>();
            c.lockDistance = 30;
            c._maxsize = 20;
            c.LockSound = lockClip;
            c.GoBackSound = backClip;
            return c;
        }

        // A finger presses at world (x0, y) and drags in 10 frames to x1; Lift ends the touch there.
        static void Drag(float x0, float y, float x1)
        {
            // Eleven touches are sent: one Began at x0, then ten Moved touches, each a tenth
            // further. For Drag(-200, 3, 200), step 5 is at screen x 512 - 200 + 400 * 5 / 10 =
            // 512. The touch stays down until Lift.
            for (int i = 0; i <= 10; i++)
            {
                Input.SetTouches(new Touch(0, i == 0 ? TouchPhase.Began : TouchPhase.Moved, new Vector2(512 + x0 + (x1 - x0) * i / 10, 384 + y), Vector2.zero));
                Frames.Step();
            }
        }

        static void Lift(float x, float y)
        {
            // Ended is sent at the lift point, then an empty touch list, each on its own frame, so
            // both the release and a frame with no touch are processed.
            Input.SetTouches(new Touch(0, TouchPhase.Ended, new Vector2(512 + x, 384 + y), Vector2.zero));
            Frames.Step();
            Input.SetTouches();
            Frames.Step();
        }

        static float Shadow(Component c) { return c.GetComponent<Shadow2DCaster>().DistanceToPlane; }

        [Fact]
        public void PieceDroppedOnItsSlotSnapsAndTellsTheLetter()
        {
            var p = Puzzle();
            var a = p[0];
            // The drag ends 3 units above slot SA at (200,0), inside the lockDistance of 30.
            Drag(-200, 3, 200);
            // Follows the finger 20 nearer the camera, shadow up at _maxsize, the other piece blocked.
            Assert.Equal(new V(200, 0, -20), a.transform.position);
            Assert.Equal((ControllerForLetterParts.shadowstate.on, false), (a._shadow, a.MoveEnable.Value));
            Assert.True(Shadow(a) >= 20);
            // A press on the second piece during the drag must leave it waiting.
            p[1].SendMessage("OnMouseDownMT");
            Assert.Equal(S.waite, p[1]._state);

            Lift(200, 3);
            Assert.Equal((S.correction, true), (a._state, a.MoveEnable.Value));
            Assert.Equal(new[] { lockClip }, audio.OneShots.ConvertAll(s => s.clip));
            // After 120 frames the snap is done: the slot and the drag_parent object are gone, and
            // the piece sits on the slot's spot at z 0, back under the letter.
            Frames.Steps(120);
            Assert.True(GameObject.Find("SA") == null && GameObject.Find("drag_parent") == null);
            Assert.Equal(("Added", false, false, false, 0f), (letter.ActiveStateName, a.enabled, a.GetComponent<Shadow2DCaster>().enabled, a.GetComponent<PolygonCollider2D>().enabled, Shadow(a)));
            Assert.Equal(new V(200, 0, 0), a.transform.position);
            Assert.Same(letter.transform, a.transform.parent);
        }

        [Fact]
        public void PieceDroppedElsewhereGoesHomeAndHelpShowsTheWay()
        {
            var p = Puzzle();
            var a = p[0];
            // The drop at (0,0) is 200 from both home and slot SA, so the piece is sent back.
            Drag(-200, 0, 0);
            Lift(0, 0);
            Assert.Equal((S.goback, false), (a._state, a.MoveEnable.Value));
            Assert.Equal(new[] { backClip }, audio.OneShots.ConvertAll(s => s.clip));
            // Regrabbed while its shadow lowers near home: the other piece is blocked again.
            for (int i = 0; i < 60 && !a.MoveEnable.Value; i++) Frames.Step();
            a.SendMessage("OnMouseDownMT");
            Assert.Equal((S.move, false), (a._state, a.MoveEnable.Value));
            // A release with no drag sends the piece home again; afterwards the letter has
            // received no event.
            a.SendMessage("OnMouseUpMT");
            Frames.Steps(120);
            Assert.Equal((S.waite, true, 0f), (a._state, a.MoveEnable.Value, Shadow(a)));
            Assert.Equal(new V(-200, 0, 0), a.transform.position);
            Assert.Same(letter.transform, a.transform.parent);
            Assert.Empty(letter.ReceivedEvents);
            // Takes input again.
            Drag(-200, 0, 200);
            Lift(200, 0);
            Frames.Steps(120);
            Assert.Equal("Added", letter.ActiveStateName);

            // After 5 s idle the hand moves from the other piece to its slot in 1.8 s and hides.
            var hand = GameObject.Find("HELP_HAND");
            // From ClearHelp, 19 quarter-second steps make 4.75 s with the hand still at its
            // start. The 20th step reaches 5 s and puts the hand on bB at (-200,200) with z -50.
            letter.BroadcastMessage("ClearHelp");
            Frames.Steps(19, .25f);
            Assert.Equal(new V(0, -300, 0), hand.transform.position);
            Frames.Step(.25f);
            Assert.Equal(new V(-200, 200, -50), hand.transform.position);
            // 8 more steps, 2 s, cover the 1.8 s move; the hand ends on slot SB at (200,200,-50)
            // and is inactive.
            Frames.Steps(8, .25f);
            Assert.Equal(new V(200, 200, -50), hand.transform.position);
            Assert.False(hand.activeSelf);
            // Shown again 7 s later; ClearHelp hides it at once.
            Frames.Steps(21, .25f);
            Assert.True(hand.activeSelf);
            letter.BroadcastMessage("ClearHelp");
            Frames.Step();
            // One frame after ClearHelp the hand is inactive, with no MoveTo component and no
            // children left.
            Assert.False(hand.activeSelf || hand.GetComponent<MoveTo>() != null || hand.transform.childCount > 0);

            // StopMoveTheParts freezes the piece.
            p[1].SendMessage("StopMoveTheParts");
            Drag(-200, 200, 0);
            // The Vector2 cast drops z, so only x and y are compared.
            Assert.Equal(new Vector2(-200, 200), (Vector2)p[1].transform.position);
        }

        // Records a caster's pose while its object's camera renders.
        class Probe : MonoBehaviour
        {
            /// <summary>
            /// OnPreRender is Unity's callback for a camera on the same object. On the plane's
            /// camera object it records the caster's pose during that render, which the test
            /// compares with the pose after the frame.
            /// </summary>
            public Transform t;
            public V pos, scale;
            void OnPreRender() { pos = t.position; scale = t.localScale; }
        }

        /// <summary>
        /// Makes a camera object at world z with a Shadow2DPlane. With a caster, it also links the
        /// caster to the plane and adds a Probe that watches it.
        /// </summary>
        static Shadow2DPlane Plane(float z, Shadow2DCaster caster)
        {
            var go = new GameObject("Plane");
            go.transform.position = new V(0, 0, z);
            go.AddComponent<Camera>();
            var plane = go.AddComponent<Shadow2DPlane>();
            if (caster == null) return plane;
            caster.ShadowPlane = plane;
            go.AddComponent<Probe>().t = caster.transform;
            return plane;
        }

        /// <summary>
        /// The caster sits on child C at local (1,1) of the parent, or at world (1,1) when the
        /// parent is null.
        /// </summary>
        static Shadow2DCaster Caster(GameObject parent)
        {
            return Child(parent, "C", 1, 1).AddComponent<Shadow2DCaster>();
        }

        [Fact]
        public void CasterTakesItsShadowPoseOnlyWhileThePlaneRenders()
        {
            MainCamera();
            var m = new GameObject("M").AddComponent<Shadow2DManager>();
            m.ShadowSpaceDepth = 1;
            m.ShadowFading = 1;
            var parent = new GameObject("P");
            // The parent is moved and scaled before C is attached, so C gets local scale 0.5 and
            // world position (2,2) + 2 * (1,1) = (4,4,0).
            parent.transform.position = new V(2, 2, 0);
            parent.transform.localScale = new V(2, 2, 2);
            var c = Caster(parent);
            var probe = Plane(10, c).GetComponent<Probe>();
            // Shadow pose, then the exact local pose back after the frame.
            System.Action<V, V> pose = (pos, scale) =>
            {
                Frames.Step();
                Assert.Equal((pos, scale), (probe.pos, probe.scale));
                Assert.Equal((new V(1, 1, 0), V.one / 2), (c.transform.localPosition, c.transform.localScale));
            };
            // At distance 0 the shadow pose is the plain world pose: (4,4,0) at local scale 0.5.
            pose(new V(4, 4, 0), V.one / 2);
            // No light: shifted by (1,1) * distance, faded to 1 - 2^-2 of the slice, flat.
            c.DistanceToPlane = 2;
            // With ShadowSpaceDepth 1 and ShadowFading 1: (4,4) shifted by 2 gives (6,6), and z =
            // 10 + 1 * (1 - 0.25) = 10.75.
            pose(new V(6, 6, 10.75f), new V(.5f, .5f, 0));
            // A light 20 in front of the plane enlarges by 20 / 18 from it.
            m.LightObject = new GameObject("Light").transform;
            m.LightObject.position = new V(0, 0, -10);
            // The light is 20 from the plane and 18 from a caster at distance 2. This gives (4,4)
            // * 20 / 18 = (40/9, 40/9) and scale 0.5 * 10 / 9 = 5/9, with no distance shift added.
            pose(new V(40 / 9f, 40 / 9f, 10.75f), new V(5 / 9f, 5 / 9f, 0));
            // Beyond the light: behind the plane, unscaled.
            c.DistanceToPlane = 25;
            // 25 is more than the light's 20, so the test expects z 9, one unit short of the
            // plane's 10, and no enlargement.
            pose(new V(4, 4, 9), new V(.5f, .5f, 0));
        }

        [Fact]
        public void ManagerSetsACameraPerPlaneAndFilterSlices()
        {
            var main = MainCamera();
            main.transform.position = new V(3, 4, -10);
            var m = new GameObject("M").AddComponent<Shadow2DManager>();
            m.CasterShader = Shader.Find("Caster");
            Shadow2DCaster c0 = Caster(null), c1 = Caster(null);
            c0.DistanceToPlane = c1.DistanceToPlane = 1;
            Camera near = Plane(10, c0).cam, far = Plane(20, c1).cam;
            near.GetComponent<Shadow2DPlane>().CasterShader = Shader.Find("Own");
            Frames.Step();
            // Each plane camera is expected to be orthographic with size 5, to clear to a colour,
            // and to clip from 0 to 0.01.
            foreach (var cam in new[] { near, far })
                Assert.Equal((true, 5f, CameraClearFlags.Color, 0f, .01f), (cam.orthographic, cam.orthographicSize, cam.clearFlags, cam.nearClipPlane, cam.farClipPlane));
            // The near plane's camera takes the main camera's x and y, (3,4), at its own z of 10.
            Assert.Equal(new V(3, 4, 10), near.transform.position);
            // The nearer plane gets -1/3 and the farther -2/3; Unity renders lower depths first,
            // so the far plane renders first.
            Assert.Equal(-1 / 3f, near.depth, 5);
            Assert.Equal(-2 / 3f, far.depth, 5);
            // A plane's own CasterShader wins over the manager's; the far plane falls back to
            // Caster.
            Assert.Equal(("Own", "Caster"), (near.ReplacementShader.name, far.ReplacementShader.name));

            // Filter mode: a slice camera per plane draws what lies behind it.
            m.AsFilter = true;
            Frames.Step();
            var s = m.GetComponentsInChildren<Camera>();
            // From z -10, the main camera sees the planes at 20 and 30. s[0] draws 30 to 1000
            // behind the far plane and clears to the skybox. s[1] draws 20 to 30 between the
            // planes and carries the alpha clearer. The main camera stops at 20 and clears
            // nothing.
            Assert.True(s.Length == 2 && s[1].GetComponent<Shadow2DAlphaClearer>() != null && GL.Batches == 2);
            Assert.Equal(new[] { 30f, 1000f, 20f, 30f }, new[] { s[0].nearClipPlane, s[0].farClipPlane, s[1].nearClipPlane, s[1].farClipPlane });
            Assert.Equal((CameraClearFlags.Skybox, CameraClearFlags.Nothing, CameraClearFlags.Nothing, 20f), (s[0].clearFlags, s[1].clearFlags, main.clearFlags, main.farClipPlane));
            // -2.5/3 is below the far plane's -2/3, so s[0] renders before it.
            Assert.Equal(-2.5f / 3, s[0].depth, 5);
            // No plane in range: the main camera draws and clears the whole range itself.
            near.gameObject.SetActive(false);
            far.gameObject.SetActive(false);
            Frames.Step();
            Assert.Equal((CameraClearFlags.Skybox, 1000f), (main.clearFlags, main.farClipPlane));
            // Turning AsFilter off leaves the main camera with the full range and disables both
            // slice cameras.
            m.AsFilter = false;
            Frames.Step();
            Assert.Equal((CameraClearFlags.Skybox, 1000f, false, false), (main.clearFlags, main.farClipPlane, s[0].enabled, s[1].enabled));
        }

        [Fact]
        public void PuzzleShadowActionSetsTheDistanceFromTheScale()
        {
            // The asserted values fit distance = (scale - MinScale) * SizeRiseCoef; scale 1.5
            // gives (1.5 - 1) * 2 = 1.
            var plane = Plane(10, null);
            var owner = new GameObject("O");
            var c = owner.AddComponent<Shadow2DCaster>();
            var fsm = owner.AddComponent<PlayMakerFSM>();
            string[] states = { "Rise", "Fall", "Behind", "Done" };
            // Rise finishes at MaxScale; Fall, Behind and Done finish at shadow 0. Each FINISHED
            // moves to the next state.
            for (int i = 0; i < 4; i++)
            {
                fsm.AddState(states[i], new ELTELIO_Puzzle_Shadow { Owner = new FsmOwnerDefault(), ShadowPlane = plane.gameObject, SizeRiseCoef = 2, MinScale = V.one, FinishAtScale = i == 0, MaxScale = 2 * V.one, FinishAtShadow0 = i > 0 });
                if (i > 0) fsm.AddTransition(states[i - 1], "FINISHED", states[i]);
            }
            owner.transform.localScale = 1.5f * V.one;
            Frames.Step();
            Assert.Equal(1f, c.DistanceToPlane);
            Assert.Same(plane, c.ShadowPlane);
            owner.transform.localScale = 2 * V.one;
            // Scale 2 reaches MaxScale, so Rise finishes and Fall holds (2 - 1) * 2 = 2.
            Frames.Steps(2);
            Assert.Equal(("Fall", 2f), (fsm.ActiveStateName, c.DistanceToPlane));
            // Back at scale 1 the distance is 0, so Fall finishes into Behind.
            owner.transform.localScale = V.one;
            Frames.Step();
            Assert.Equal(("Behind", true), (fsm.ActiveStateName, c.enabled));
            owner.transform.localScale = 2 * V.one;
            // With the owner moved past the plane at z 10, the distance is 0 even at scale 2, and
            // Behind finishes into Done.
            owner.transform.position = new V(0, 0, 11);
            Frames.Steps(2);
            Assert.Equal(("Done", 0f), (fsm.ActiveStateName, c.DistanceToPlane));
        }

        [Fact]
        public void TweensMoveScaleAndFade()
        {
            var go = new GameObject("T");
            // At 0.75 s the object is at x 1, a quarter of the way. At 1.5 s it is at x 4, the
            // object is inactive and MoveTo is removed.
            go.AddComponent<MoveTo>().Init(go, V.zero, new V(4, 0, 0), 1, .5f, true);
            go.AddComponent<ScaleTo>().Init(go, V.one, 3 * V.one, 1);
            var r = go.AddComponent<MeshRenderer>();
            r.sharedMaterial = new Material((Shader)null);
            var ct = go.AddComponent<ChangeTransparent>();
            ct.startAlpha = .25f;
            // With speed 1, alpha goes from 0.25 to 1 in 0.75 s and stays there.
            ct.endAlpha = ct.speed = 1;
            go.SendMessage("ChangeTrans");
            Frames.Steps(3, .25f);
            // Scaling from 1 to 3 over 1 s gives 1 + 2 * 0.75 = 2.5 at 0.75 s.
            Assert.Equal((new V(1, 0, 0), 2.5f * V.one, 1f), (go.transform.position, go.transform.localScale, r.material.color.a));
            Frames.Steps(3, .25f);
            Assert.Equal((new V(4, 0, 0), 3 * V.one, 1f, false), (go.transform.position, go.transform.localScale, r.material.color.a, go.activeSelf));
            Assert.Null(go.GetComponent<MoveTo>());
            // Fading out, clamped at the end alpha.
            go.SetActive(true);
            ct.startAlpha = .75f;
            ct.endAlpha = .5f;
            go.SendMessage("ChangeTrans");
            // At speed 1, 0.75 s would pass 0.5; alpha stops at 0.5.
            Frames.Steps(3, .25f);
            Assert.Equal(.5f, r.material.color.a);

            // Both Speed fields are static, so they are shared by every instance.
            ScaleToOne.Speed = ScaleToZeroAndDestroy.Speed = 1;
            go.transform.localScale = new V(.5f, .5f, 2);
            go.AddComponent<ScaleToOne>();
            Frames.Step(.25f);
            // x and y rise by 0.25 in 0.25 s; z, already above one, is left alone.
            Assert.Equal(new V(.75f, .75f, 2), go.transform.localScale);
            Frames.Step(.25f);
            // Reaching one sets the whole scale to one, z included, and removes the component.
            Assert.Equal((V.one, null), (go.transform.localScale, go.GetComponent<ScaleToOne>()));
            var tmp = new GameObject("tmp");
            go.transform.parent = tmp.transform;
            // After 1 s both go and its parent tmp are destroyed. K, stopped, keeps scale one.
            go.AddComponent<ScaleToZeroAndDestroy>();
            var kept = new GameObject("K").AddComponent<ScaleToZeroAndDestroy>();
            kept.Stop();
            Frames.Steps(4, .25f);
            Assert.True(go == null && tmp == null && kept != null);
            Assert.Equal(V.one, kept.transform.localScale);
        }

        [Fact]
        public void FsmMoveToGoesByTimeOrSpeedAndStopsOnExit()
        {
            var go = new GameObject("G");
            var fsm = go.AddComponent<PlayMakerFSM>();
            System.Func<string, V, float, bool, ELTELIO_MoveTo> mv = (name, to, speed, flat) =>
            {
                var a = new ELTELIO_MoveTo { _GameObject = new FsmOwnerDefault(), Move_From_GameObject = go, Move_To_Position = to, speed = speed, ignore_Z = flat, stopOnExit = true, FinisEvent = FsmEvent.GetFsmEvent("F") };
                if (speed > 0) a.time = new FsmFloat("");
                fsm.AddState(name, a);
                return a;
            };
            // This state moves by time: 1 s after a 0.5 s delay, sending start event S.
            var first = mv("Time", new V(4, 2, 6), 0, false);
            first.time = 1;
            first.delay_ = .5f;
            first.StartEvent = FsmEvent.GetFsmEvent("S");
            mv("Flat", new V(8, 2, 14), 2, true);
            mv("Speed", new V(8, 6, 22), 2, false);
            fsm.AddState("Halted");
            fsm.AddTransition("Time", "F", "Flat");
            fsm.AddTransition("Flat", "F", "Speed");
            fsm.AddTransition("Speed", "H", "Halted");
            // 0.5 s delay, then 1 s.
            Frames.Steps(5, .25f);
            // After 1.25 s the object is a quarter of the way to (4,2,6).
            Assert.Equal(new V(1, .5f, 1.5f), go.transform.position);
            Frames.Steps(3, .25f);
            Assert.Equal(("Flat", new V(4, 2, 6)), (fsm.ActiveStateName, go.transform.position));
            // By speed 2: 4 units of x and y take 2 s, keeping the depth; with z, 16 units take 8 s.
            Frames.Steps(8, .25f);
            // The 8 steps are exactly 2 s, yet Flat is still active; the 9th step ends it with z
            // still 6.
            Assert.Equal("Flat", fsm.ActiveStateName);
            Frames.Step(.25f);
            Assert.Equal(("Speed", new V(8, 2, 6)), (fsm.ActiveStateName, go.transform.position));
            // Speed covers (0,4,16); 9 steps later the object is a quarter of the way, at
            // (8,3,10).
            Frames.Steps(9, .25f);
            Assert.Equal(new V(8, 3, 10), go.transform.position);
            // Leaving the state stops the move.
            fsm.SendEvent("H");
            Frames.Step();
            var at = go.transform.position;
            Frames.Steps(20, .25f);
            // Over the 5 s after H the position stays put, and no ELTELIO_MoveToScript component
            // is left on the object.
            Assert.Equal((at, null), (go.transform.position, go.GetComponent<ELTELIO_MoveToScript>()));
            // ReceivedEvents keeps the order of arrival: S, then F for each finished move, then H.
            Assert.Equal(new[] { "S", "F", "F", "H" }, fsm.ReceivedEvents);

            // Without stopOnExit, a move left early keeps going but sends no event, also after
            // one that finished.
            var loose = mv("Loose", new V(0, 0, 0), 0, false);
            loose.time = .5f;
            loose.stopOnExit = false;
            fsm.AddTransition("Halted", "L", "Loose");
            fsm.AddTransition("Loose", "F", "Halted");
            fsm.AddTransition("Loose", "H", "Halted");
            // The first L runs the 0.5 s move, which finishes within 1 s and sends F back to
            // Halted. The second L is followed at once by H; that move still reaches the origin
            // but sends no F. Skip(3) drops the earlier S, F, F.
            fsm.SendEvent("L");
            Frames.Steps(4, .25f);
            fsm.SendEvent("L");
            fsm.SendEvent("H");
            Frames.Steps(4, .25f);
            Assert.Equal(("Halted", V.zero), (fsm.ActiveStateName, go.transform.position));
            Assert.Equal(new[] { "H", "L", "F", "L", "H" }, fsm.ReceivedEvents.Skip(3));
        }

        [Fact]
        public void LineFollowsItsEndsAndTouchEffectsEndAtOne()
        {
            var go = new GameObject("L");
            go.transform.position = V.one;
            go.transform.localScale = 2 * V.one;
            var line = go.AddComponent<LineRenderer>();
            line.useWorldSpace = false;
            var s = go.AddComponent<SimpleLineControll>();
            s.Line_Renderer = line;
            // With the From position read as local, (0,1,0) becomes (1,1,1) + 2 * (0,1,0) =
            // (1,3,1) in world space. The To position is used as given, and the line switches to
            // world space.
            s.UseLocalPositionOfGO_From = true;
            s.FromPosition = V.up;
            s.ToPosition = 5 * V.one;
            Frames.Step();
            Assert.Equal((true, new V(1, 3, 1), 5 * V.one), (line.useWorldSpace, line.GetPosition(0), line.GetPosition(1)));

            var p = new TouchEffectParameters();
            V scale = V.one, angles = V.zero;
            // Both reactions return true at 0 and false at 1. After these calls, scale is
            // (1.05,0.95,1) and angles.z equals Time.smoothDeltaTime.
            Assert.True(p.WobbleReaction(0, ref scale) && p.SwirlReaction(0, ref angles));
            Assert.False(p.WobbleReaction(1, ref scale) || p.SwirlReaction(1, ref angles));
            Assert.Equal((new V(1.05f, .95f, 1), Time.smoothDeltaTime), (scale, angles.z));
        }
    }
}
