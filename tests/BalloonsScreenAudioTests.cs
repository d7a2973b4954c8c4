/*
 * Checks the balloon spawner, tilt-driven balls, camera and panel fitting, PlayMaker actions and
 * audio loaders by stepping frames with set delta times and reading back positions, sizes, FSM
 * states and played clips. Balloons and CameraChanger set up components on inactive objects, so
 * every field is in place before the components wake on activation. Screen size, dpi and
 * acceleration are set directly. MainCamera(384) makes one world unit equal one pixel, which Tap
 * relies on. Clip registers generated audio under a Resources path for the loaders to find.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Balloons, tilt, screen fitting and audio.
    public class BalloonsScreenAudioTests : EngineTest
    {
        // A balloon group as in the scene: inactive Balon children with their clips and colliders.
        private static BalonController Balloons(GameObject puzzle, int count, out Balon[] balons)
        {
            // All balloons sit under one root that also holds the BalonController receiving
            // HideBalons.
            var root = new GameObject("Balons");
            balons = new Balon[count];
            for (int i = 0; i < count; i++)
            {
                var go = new GameObject("Balon" + i);
                go.transform.SetParent(root.transform);
                // Balloons start inactive; SpawnBalons activates them.
                go.SetActive(false);
                var anim = go.AddComponent<Animation>();
                // N_RBF (2 s) is the rise clip checked after a spawn and N_R_LOP (0.25 s) is the
                // pop clip, whose length sets when a popped balloon hides.
                anim.AddClip(new AnimationClip { length = 2f }, "N_RBF");
                anim.AddClip(new AnimationClip { length = 0.25f }, "N_R_LOP");
                // The 60-unit radius is the tap target; popping disables the collider, so a second
                // tap misses.
                go.AddComponent<CircleCollider2D>().radius = 60f;
                balons[i] = go.AddComponent<Balon>();
                // Each balloon gets its own clip of 800 samples at 8000 Hz, 0.1 s, so the pop test
                // can check that exactly this clip played.
                balons[i].Sound = AudioClip.Create("pop" + i, 800, 1, 8000, false);
            }
            var ctrl = root.AddComponent<BalonController>();
            // With the puzzle active, BalonsEnd goes to its FSM; with it inactive, the end goes
            // out through Messenger, as the second test shows.
            ctrl.Puzzle = puzzle;
            return ctrl;
        }

        // A click on a world point; with size 384 on 1024x768 a world unit is a pixel.
        private static void Tap(Vector3 world)
        {
            // World (0, 0) maps to the screen centre (512, 384); with one unit per pixel, a world
            // point is just offset.
            Input.SetMouse(world + new Vector3(512f, 384f), true);
            Frames.Step();
            Input.SetMouse(world + new Vector3(512f, 384f), false);
            Frames.Step();
        }

        [Fact]
        public void SpawnedBalloonsRiseTapPopsAndEndGoesToPuzzleOnce()
        {
            // Size 384 on a 768-pixel-high screen makes one world unit one pixel.
            var source = MainCamera(384f).gameObject.AddComponent<AudioSource>();
            new GameObject("InputMT").AddComponent<InputMT>();
            var puzzle = new GameObject("Puzzle");
            var fsm = puzzle.AddComponent<PlayMakerFSM>();
            fsm.AddState("Play");
            Balloons(puzzle, 2, out var b);
            // Counts Messenger broadcasts of BalonsEnd, which must stay zero while the puzzle is
            // active.
            int broadcast = 0;
            Messenger.AddListener("BalonsEnd", () => broadcast++);
            Frames.Steps(3);
            // Without a spawn, three frames send nothing to the puzzle.
            Assert.Empty(fsm.ReceivedEvents);

            // The spawn happens during the broadcast: positions are checked right after it, with
            // no frame step.
            Messenger.Broadcast("SpawnBalons");
            foreach (var x in b)
            {
                Vector3 p = x.transform.position;
                Assert.True(x.gameObject.activeSelf);
                Assert.InRange(p.x, -409.7f, 409.7f);
                Assert.InRange(p.y, -998.5f, -460.7f); // below the bottom edge (-384)
                Assert.True(x.GetComponent<Animation>().IsPlaying("N_RBF"));
            }
            float y0 = b[0].transform.position.y;
            Frames.Step(0.1f);
            // The rise is 60 units in a 0.1 s step, 600 units per second, compared to two
            // decimals.
            Assert.Equal(y0 + 60f, b[0].transform.position.y, 2);

            // Rises into view; a tap pops it once.
            while (b[0].transform.position.y < -300f) Frames.Step(0.1f);
            // Tapped twice at the balloon's position; the second tap finds the collider disabled,
            // so only one pop sound plays.
            Tap(b[0].transform.position);
            Tap(b[0].transform.position);
            Assert.Single(source.OneShots);
            Assert.Same(b[0].Sound, source.OneShots[0].clip);
            Assert.False(b[0].GetComponent<CircleCollider2D>().enabled);
            Assert.True(b[0].GetComponent<Animation>().IsPlaying("N_R_LOP"));
            // Hides after the pop clip plus up to 0.5 s.
            Frames.Step(0.15f);
            // At 0.15 s, shorter than the 0.25 s pop clip, the balloon is still active.
            Assert.True(b[0].gameObject.activeSelf);
            Frames.Steps(6, 0.1f);
            // By 0.75 s in total it has hidden, within the clip plus 0.5 s.
            Assert.False(b[0].gameObject.activeSelf);

            // The other one passes the top and hides; then the end goes once to the puzzle.
            Assert.DoesNotContain("BalonsEnd", fsm.ReceivedEvents);
            // At most 40 steps of 0.1 s, and the balloon must never reach y 600 before hiding.
            for (int i = 0; i < 40 && b[1].gameObject.activeSelf; i++)
            {
                Assert.True(b[1].transform.position.y < 600f);
                Frames.Step(0.1f);
            }
            Assert.False(b[1].gameObject.activeSelf);
            Frames.Steps(5, 0.1f);
            // Five frames after the last balloon hides, BalonsEnd reaches the FSM exactly once.
            Assert.Single(fsm.ReceivedEvents, e => e == "BalonsEnd");
            Assert.Equal(0, broadcast);
        }

        [Fact]
        public void HideBalonsPopsAllAndEndGoesThroughMessengerWithoutPuzzle()
        {
            var source = MainCamera(384f).gameObject.AddComponent<AudioSource>();
            var puzzle = new GameObject("Puzzle");
            // An inactive puzzle makes the end go out as a Messenger broadcast.
            puzzle.SetActive(false);
            var ctrl = Balloons(puzzle, 3, out var b);
            int ends = 0;
            Messenger.AddListener("BalonsEnd", () => ends++);

            // Two rounds show that a second spawn re-enables every collider and that pop sounds
            // add up: 3 after round one, 6 after round two.
            for (int round = 1; round <= 2; round++)
            {
                Messenger.Broadcast("SpawnBalons");
                Assert.All(b, x => Assert.True(x.GetComponent<CircleCollider2D>().enabled));
                Frames.Step(0.1f);
                // HideBalons pops all three at once: three sounds, and every collider is disabled
                // before the next frame.
                ctrl.gameObject.SendMessage("HideBalons");
                Assert.Equal(3 * round, source.OneShots.Count);
                Assert.All(b, x => Assert.False(x.GetComponent<CircleCollider2D>().enabled));
                Frames.Steps(10, 0.1f);
                Assert.All(b, x => Assert.False(x.gameObject.activeSelf));
                // One BalonsEnd arrives per round, within a second of the hide.
                Assert.Equal(round, ends);
            }
        }

        [Fact]
        public void TiltPushesEachBallByClampedSignedAcceleration()
        {
            MainCamera(5f);
            var ctrl = new GameObject("Balls").AddComponent<ChristmasBallControll>();
            var rb1 = new GameObject("b1").AddComponent<Rigidbody2D>();
            var rb2 = new GameObject("b2").AddComponent<Rigidbody2D>();
            // The middle entry has no Rigidbody2D; the other two balls are still pushed.
            ctrl.ChristmasBalls = new[]
            {
                new ChristmasBallControll.Rb2dAndFloat { Rb2d = rb1, Float = 100f },
                new ChristmasBallControll.Rb2dAndFloat { Float = 50f },
                new ChristmasBallControll.Rb2dAndFloat { Rb2d = rb2, Float = 300f },
            };
            Frames.Step(0.1f);
            Assert.Equal(5f, ctrl.transform.position.y); // top of the camera

            // (tilt, push): inside, under Min, zero as positive, over Max, and the negative side.
            foreach (var (ax, x) in new[] { (0.5f, 0.5f), (0.05f, 0.1f), (0f, 0.1f), (3f, 1f), (-0.05f, -0.1f), (-3f, -1f) })
            {
                // Only the x tilt varies; y is fixed and the y velocity must stay zero.
                Input.acceleration = new Vector3(ax, 0.3f, 0f);
                Frames.Step(0.1f); // this frame's push lands in the next fixed step
                float v1 = rb1.velocity.x, v2 = rb2.velocity.x;
                Frames.Step(0.1f);
                // The push is read as acceleration, velocity change over the 0.1 s step, and
                // divided by Float it gives the clamped tilt: 0.05 is raised to 0.1, so 10 on the
                // first ball and 30 on the second, zero counts as positive, and 3 is capped to 1.
                Assert.Equal(x * 100f, (rb1.velocity.x - v1) / 0.1f, 2);
                Assert.Equal(x * 300f, (rb2.velocity.x - v2) / 0.1f, 2);
                Assert.Equal(0f, rb1.velocity.y);
            }
        }

        private static AnimationCurve Flat(float from, float to, float value)
        {
            // Two keys with the same value make the curve constant from from to to.
            return new AnimationCurve(new Keyframe(from, value), new Keyframe(to, value));
        }

        private static void CameraChanger(int frameDelay)
        {
            var go = new GameObject("Changer");
            // Inactive while the fields are set, so the changer sees them when it wakes on
            // SetActive(true).
            go.SetActive(false);
            var c = go.AddComponent<AndroidCameraChanger>();
            // One-time curve (dropped), 0.5..1, 1.2..1.5, then 1..2.
            c._SetValueWithCuve = new[] { Flat(4f / 3f, 4f / 3f, 9f), Flat(0.5f, 1f, 3f), Flat(1.2f, 1.5f, 6f), Flat(1f, 2f, 7f) };
            // Number of frames before the size is applied; 0 applies it at once.
            c._FrameDelay = frameDelay;
            go.SetActive(true);
        }

        [Fact]
        public void CameraChangerTakesFirstCurveHoldingAspectNowOrAfterFrames()
        {
            var cam = MainCamera(5f); // 1024x768: 4/3
            CameraChanger(0);
            // Aspect 1.333 is outside 0.5..1 and inside 1.2..1.5, so the size becomes 6; 1..2
            // would give 7, but the first curve that holds the aspect wins.
            Assert.Equal(6f, cam.orthographicSize, 4);

            cam.orthographicSize = 5f;
            Screen.width = 1400; Screen.height = 1000; // 1.4
            CameraChanger(2);
            Frames.Step();
            // With a delay of 2 the size is still 5 after the first frame and 6 after the second;
            // 1.4 also lies in both 1.2..1.5 and 1..2.
            Assert.Equal(5f, cam.orthographicSize);
            Frames.Step();
            Assert.Equal(6f, cam.orthographicSize, 4);

            Screen.width = 2500; // 2.5: none, the size stays
            CameraChanger(0);
            Frames.Steps(3);
            // No curve spans 2.5, so the size of 6 left from before stays.
            Assert.Equal(6f, cam.orthographicSize, 4);
        }

        [Fact]
        public void SizeByRatioAndPanelByScreenInches()
        {
            MainCamera(5f); // 4/3
            var ui = new GameObject("UI Camera").AddComponent<Camera>();
            foreach (var (aspect, size) in new[] { (1.3f, 8f), (4f / 3f, 4f) }) // equal takes ifLess
            {
                var go = new GameObject("Ratio");
                go.SetActive(false);
                var r = go.AddComponent<ChangeCameraSizeByRatio>();
                r.camera = ui; r.Aspect = aspect; r.ifLarger = 8; r.ifLess = 4;
                go.SetActive(true);
                // Aspect 1.3 is below the camera's 1.333, so ifLarger gives 8; at exactly 4/3 the
                // ifLess value 4 is taken.
                Assert.Equal(size, ui.orthographicSize);
            }

            // 2..4 inches map to 1.5..1: narrow, wide, between.
            Screen.dpi = 160f;
            // At 160 dpi, 320 px is 2 in, the minimum, giving scale 1.5; 800 px is 5 in, past the
            // maximum and clamped to 1; 480 px is 3 in, halfway, giving 1.25.
            foreach (var (width, scale) in new[] { (320, 1.5f), (800, 1f), (480, 1.25f) })
            {
                Screen.width = width;
                var p = new GameObject("Panel").AddComponent<SetPanelSizeByScreen>();
                p.MinWidth = 2f; p.MaxWidth = 4f; p.MaxScale = 1.5f; p.MinScale = 1f;
                Frames.Step();
                // Only x and y are scaled; z stays 1.
                Assert.Equal(new Vector3(scale, scale, 1f), p.transform.localScale);
            }
        }

        [Fact]
        public void IPadRatioSendsItsEventAndStepSizeTakesItsBorder()
        {
            MainCamera(5f);
            // 768x1024 is the IPad case and 640x1136 the phone case; each FSM runs both actions in
            // its Check state.
            foreach (var (w, h, state, border) in new[] { (768, 1024, "IPad", 0.25f), (640, 1136, "Phone", 0.1f) })
            {
                Screen.width = w; Screen.height = h;
                var step = new ELTELIO_ABC_StepSize { BorderForIPad = 0.25f, BorderForIPhone = 0.1f };
                var ratio = new ELTELIO_isIPadRatio { ifIpad = FsmEvent.GetFsmEvent("ipad"), ifNotIpad = FsmEvent.GetFsmEvent("phone") };
                var fsm = new GameObject("Fsm").AddComponent<PlayMakerFSM>();
                fsm.AddState("Check", step, ratio);
                fsm.AddState("IPad");
                fsm.AddState("Phone");
                fsm.AddTransition("Check", "ipad", "IPad");
                fsm.AddTransition("Check", "phone", "Phone");
                Frames.Step();
                Assert.Equal(state, fsm.ActiveStateName);
                // isIpad is set to match the state entered.
                Assert.Equal(state == "IPad", ratio.isIpad.Value);
                // Two fifths of the world width from the border to the right edge.
                float halfWidth = 5f * w / h;
                // halfWidth is 5·w/h: for 768x1024 it is 3.75, and with border 0.25 the step is
                // 2·(3.75 − 1.875)/5 = 0.75; for 640x1136 it is about 2.817, and with border 0.1
                // the step is about 0.901.
                Assert.Equal(2f * (halfWidth - 2f * border * halfWidth) / 5f, step.Step.Value, 4);
            }
        }

        // A clip the test makes, loadable at path.
        private static AudioClip Clip(string path, float seconds)
        {
            // Samples are seconds × 8000 at 8000 Hz, so the clip lasts exactly the given seconds.
            var c = AudioClip.Create(path, (int)(seconds * 8000), 1, 8000, false);
            // Registered under the path, so Resources loading by that name returns this clip.
            Resources.Register(path, c);
            return c;
        }

        private static LoadAudioAsync Loader(GameObject target, float delay, float endDelay, bool canExecute)
        {
            var la = new GameObject("Loader").AddComponent<LoadAudioAsync>();
            // BaseAddr and intName form the load path Sounds/s3, which matches the registered
            // clip.
            la.TargetGO = target; la.BaseAddr = "Sounds/s"; la.intName = 3;
            la.delay = delay; la.endDelay = endDelay; la.canExecute = canExecute;
            return la;
        }

        [Fact]
        public void LoadAudioAsyncWaitsLoadsPlaysAndFinishesAfterEndDelay()
        {
            var target = new GameObject("Voice").AddComponent<AudioSource>();
            var clip = Clip("Sounds/s3", 1f);
            var la = Loader(target.gameObject, 0.3f, 0.25f, true);
            la.SendMessage("Begin");
            // Three steps reach 0.375 s, past the 0.3 s delay, yet no clip is set; the fourth
            // step, at 0.5 s, assigns it and starts playback.
            Frames.Steps(3, 0.125f); // past the delay: the load is under way
            Assert.Null(target.clip);
            Frames.Step(0.125f);
            Assert.Same(clip, target.clip);
            Assert.True(target.isPlaying);
            // Played out 0.2 s before its end, then the end delay.
            Frames.Steps(8, 0.125f);
            // After eight steps (1 s) isFinishPlay is still false; 0.8 s of play plus the 0.25 s
            // end delay is 1.05 s, passed at the ninth step.
            Assert.False(la.isFinishPlay);
            Frames.Step(0.125f);
            Assert.True(la.isFinishPlay);
            // Finishing also clears the target's clip.
            Assert.Null(target.clip);
        }

        [Fact]
        public void LoadAudioAsyncHoldsResetsStopsAndNeedsTarget()
        {
            var target = new GameObject("Voice").AddComponent<AudioSource>();
            var clip = Clip("Sounds/s3", 1f);
            var la = Loader(target.gameObject, 0f, 0f, false);
            // Begin is called directly here, not through SendMessage as in the previous test.
            la.Begin();
            Frames.Steps(5, 0.1f);
            Assert.Null(target.clip); // held by canExecute
            la.canExecute = true;
            Frames.Steps(2, 0.1f);
            // Two steps after canExecute turns true, the clip plays.
            Assert.True(target.isPlaying);

            // StopAndReset stops playback and clears the clip at once; the loader then stays idle
            // with isFinishPlay false.
            la.StopAndReset();
            Assert.False(target.isPlaying);
            Assert.Null(target.clip);
            Frames.Steps(5, 0.1f);
            Assert.Null(target.clip); // idle until the next Begin
            Assert.False(la.isFinishPlay);

            la.Begin();
            Frames.Steps(2, 0.1f);
            Assert.Same(clip, target.clip);
            // StopAndDestroy stops playback at once, and the component is gone after the next
            // frame, checked through Unity's null compare.
            la.StopAndDestroy();
            Assert.False(target.isPlaying);
            Frames.Step(0.1f);
            Assert.True(la == null);

            // A number with no clip: nothing plays, and the sequence still finishes.
            var none = Loader(target.gameObject, 0f, 0f, true);
            // No clip is registered under Sounds/s9.
            none.intName = 9;
            none.Begin();
            Frames.Steps(4, 0.1f);
            Assert.True(none.isFinishPlay);

            // A loader with no target logs an error containing no TO on Begin.
            Loader(null, 0f, 0f, true).Begin();
            Assert.Contains("no TO", Debug.Errors);
        }

        [Fact]
        public void LoadAndPlaySoundAsyncPlaysAfterDelayOnEveryEntry()
        {
            var fsm = new GameObject("Voice").AddComponent<PlayMakerFSM>();
            var source = fsm.gameObject.AddComponent<AudioSource>();
            var byNumber = Clip("Letters/a2", 1f);
            var byName = Clip("Letters/ab", 1f);
            // baseAddr and intName form Letters/a2; the 0.3 s startDelay is longer than two 0.125
            // s steps but not three.
            var play = new LoadAndPlaySoundAsync { Owner = new FsmOwnerDefault(), startDelay = 0.3f, baseAddr = "Letters/a", intName = 2 };
            fsm.AddState("Play", play);
            fsm.AddState("Done");
            // FINISHED moves the FSM to Done once the sound starts, and again re-enters Play.
            fsm.AddTransition("Play", "FINISHED", "Done");
            fsm.AddTransition("Done", "again", "Play");
            Frames.Steps(2, 0.125f);
            Assert.Equal("Play", fsm.ActiveStateName);
            Assert.Null(source.clip);
            Frames.Step(0.125f);
            Assert.Equal("Done", fsm.ActiveStateName);
            Assert.Same(byNumber, source.clip);
            Assert.True(source.isPlaying);

            // A second entry waits again; a string name wins over the number.
            play.stringName.Value = "b";
            // Re-entering Play restarts the delay: after 0.25 s the old clip is still set.
            fsm.SendEvent("again");
            Frames.Steps(2, 0.125f);
            Assert.Equal("Play", fsm.ActiveStateName);
            Assert.Same(byNumber, source.clip);
            Frames.Step(0.125f);
            Assert.Equal("Done", fsm.ActiveStateName);
            // With stringName b the path becomes Letters/ab instead of Letters/a2.
            Assert.Same(byName, source.clip);
            Assert.True(source.isPlaying);
        }
    }
}
