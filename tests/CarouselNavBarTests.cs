/*
 * Drives three scrolling components through simulated touch and mouse input, one frame at a time,
 * and checks page positions, active flags, selections and the FSM events they send. Each group
 * builds a fresh scene with Scene, then feeds input through Finger, Swipe and Lift for the
 * carousel, and through Mouse for the nav bar and the stories drag. The static fx holds the last
 * finger x, so each Finger call can report the delta since the previous frame. Line, LeftM and
 * RightM keep the nav bar's parts between Bar and the helpers that measure its step and centre
 * slot. Lite switches the app edition, and every caller undoes it in a finally.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Page carousel (Controll), letter nav bar (NavBar), stories drag (ELTELIO_StoriesDrag).
    // Camera size 384 on 1024x768: one world unit a pixel, screen x 512 is world x 0.
    public class CarouselNavBarTests : EngineTest
    {
        /// <summary>
        /// Pages are named by their number, because Page and X find them by child name.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var g = new GameObject(name);
            g.transform.parent = parent.transform;
            return g;
        }

        // A fresh scene (a test may build two).
        static void Scene(bool touch)
        {
            // Clears the engine's static state first, so a second call inside one test drops the
            // objects of the first scene.
            Frames.Reset();
            MainCamera(384);
            new GameObject("InputMT").AddComponent<InputMT>();
            // Carousel passes true and feeds Input.SetTouches; Bar and Stories pass false and feed
            // Input.SetMouse.
            Input.touchSupported = touch;
            Frames.Step(); // InputMT's statics may hold a press from an earlier test
        }

        static void Lite(bool on)
        {
            // AppSettings.Instance is cached across tests, so each Lite(true) here is paired with
            // Lite(false) in a finally.
            AppSettings.Instance.appInfo.ActiveAppType = on ? MageAppType.Lite : MageAppType.Full;
        }

        // ---- finger (carousel) ----
        static float fx;
        /// <summary>
        /// Sends one touch with id 0 at screen y 384, which is world y 0, with the move since the
        /// last call as its delta, then runs one frame. For example, Finger(Began, 912) followed by
        /// Finger(Moved, 904) reports a delta of -8.
        /// </summary>
        static void Finger(TouchPhase p, float x)
        {
            Input.SetTouches(new Touch(0, p, new Vector2(x, 384), new Vector2(x - fx, 0)));
            fx = x;
            Frames.Step();
        }
        /// <summary>
        /// The perFrame step sets the drag speed. Swipe(912, 112, 8) makes 800 / 8 = 100 moves,
        /// while Swipe(300, 500, 100) makes only 2. Setting fx first gives the Began touch a zero
        /// delta. With release false the finger stays down, so a test can check positions mid-drag.
        /// </summary>
        static void Swipe(float from, float to, float perFrame, bool release = true)
        {
            fx = from;
            Finger(TouchPhase.Began, from);
            int n = (int)Math.Round(Math.Abs(to - from) / perFrame);
            // Each move lands on an exact fraction i / n of the path, so the last one is exactly
            // at `to`, however n was rounded.
            for (int i = 1; i <= n; i++) Finger(TouchPhase.Moved, from + (to - from) * i / n);
            if (release) Lift();
        }
        /// <summary>
        /// Ends the touch where it last was and clears all touches. The 90 frames let the pages
        /// finish sliding or springing back before the next assert.
        /// </summary>
        static void Lift()
        {
            Finger(TouchPhase.Ended, fx);
            Input.SetTouches();
            Frames.Steps(90);
        }

        /// <summary>
        /// Builds inactive children named 1 to pages under a root whose 4000-unit box collider
        /// covers the whole screen. Its events go to a separate FSM so they can be counted. The
        /// selection is set before PreInit and Init, which lay the pages out around it, and one
        /// frame follows.
        /// </summary>
        static Controll Carousel(int pages, int selected, out PlayMakerFSM target, out GameObject root)
        {
            Scene(true);
            target = new GameObject("Target").AddComponent<PlayMakerFSM>();
            root = new GameObject("Pages");
            root.AddComponent<BoxCollider>().size = new Vector3(4000, 4000, 1);
            for (int i = 1; i <= pages; i++) Child(root, i.ToString()).SetActive(false);
            var c = root.AddComponent<Controll>();
            c._eventTarget = target;
            c._eventNewSelect = "NewSelect";
            c._Begin_dragg_event = "DragBegin";
            c._End_dragg_event = "DragEnd";
            // The tests treat moves of 5 to 8 pixels a frame as slow drags and 100 pixels a frame
            // as fast flings, measured against these speed settings and _minSwipeSpeed.
            c._moveSpeed = 3000; c._moveSpeedCC = 0.5f; c._lerps = 0.3f;
            c._swipeEnable = true; c._minSwipeSpeed = 2000;
            c.Selected = selected;
            root.SendMessage("PreInit");
            root.SendMessage("Init");
            Frames.Step();
            return c;
        }

        /// <summary>
        /// Searches inactive children too, because pages away from the selection are switched off.
        /// First throws if no child has that name.
        /// </summary>
        static GameObject Page(GameObject root, int n) { return root.GetComponentsInChildren<Transform>(true).First(t => t.name == n.ToString()).gameObject; }
        static float X(GameObject root, int n) { return Page(root, n).transform.position.x; }
        /// <summary>
        /// Counts every time the event was received since the scene was built, so the asserts
        /// compare running totals.
        /// </summary>
        static int Count(PlayMakerFSM f, string e) { return f.ReceivedEvents.Count(x => x == e); }

        [Fact]
        public void Carousel_FingerDragChangesPageOrSpringsBack()
        {
            // With page 2 of 5 selected, neighbours sit 1500 units to either side, and page 4, two
            // away, stays inactive.
            var c = Carousel(5, 2, out var target, out var root);
            Assert.Equal(0f, X(root, 2), 2);
            Assert.Equal(-1500f, X(root, 1), 2);
            Assert.Equal(1500f, X(root, 3), 2);
            Assert.False(Page(root, 4).activeSelf);

            // Slow drag 800 units left: the pages follow the finger, then page 3 comes in.
            Swipe(912, 112, 8, release: false);
            // The pages followed the finger one unit per pixel: page 2 is at 0 - 800 and page 3 at
            // 1500 - 800 = 700.
            Assert.Equal(-800f, X(root, 2), 2);
            Assert.Equal(700f, X(root, 3), 2);
            // The release after the long slow drag commits page 3. Page 4 is switched on at 1500,
            // page 1, now two away, is switched off, and exactly one NewSelect and one DragEnd
            // reach the target.
            Lift();
            Assert.Equal(3, c.Selected);
            Assert.Equal(0f, X(root, 3), 2);
            Assert.Equal(1500f, X(root, 4), 2);
            Assert.True(Page(root, 4).activeSelf);
            Assert.False(Page(root, 1).activeSelf);
            Assert.Equal(1, Count(target, "NewSelect"));
            Assert.Equal(1, Count(target, "DragEnd"));

            // Fast short fling right: back to page 2.
            Swipe(300, 500, 100);
            // Two 100-pixel moves to the right act as a fling: the selection returns to 2 after
            // only 200 units of travel.
            Assert.Equal(2, c.Selected);
            Assert.Equal(0f, X(root, 2), 2);
            Assert.Equal(2, Count(target, "NewSelect"));

            // Slow short drag: springs back, no new page.
            Swipe(700, 400, 5);
            // Sixty 5-pixel moves over 300 units are neither a fling nor far enough, so the
            // NewSelect total stays at 2.
            Assert.Equal(2, c.Selected);
            Assert.Equal(0f, X(root, 2), 2);
            Assert.Equal(1500f, X(root, 3), 2);
            Assert.Equal(2, Count(target, "NewSelect"));
        }

        [Fact]
        public void Carousel_SetNewSlidesThereAndStopHidesNeighbours()
        {
            // SetNew slides to a selection changed from outside. After 60 frames page 5 is
            // centred, and page 2, far from it, is off.
            var c = Carousel(6, 2, out var target, out var root);
            c.Selected = 5;
            root.SendMessage("SetNew");
            Frames.Steps(60);
            Assert.Equal(0f, X(root, 5), 2);
            Assert.Equal(-1500f, X(root, 4), 2);
            Assert.Equal(1500f, X(root, 6), 2);
            Assert.False(Page(root, 2).activeSelf);

            // PreInit then Init after a changed selection slides too.
            root.SendMessage("PreInit");
            // The selection changes between PreInit and Init, and Init then slides to page 3
            // rather than jumping to it.
            c.Selected = 3;
            root.SendMessage("Init");
            Frames.Steps(60);
            Assert.Equal(0f, X(root, 3), 2);
            Assert.Equal(1500f, X(root, 4), 2);

            // Stop switches the neighbours off at once, with no frame needed, and leaves only the
            // selected page on.
            root.SendMessage("Stop");
            Assert.False(Page(root, 2).activeSelf);
            Assert.False(Page(root, 4).activeSelf);
            Assert.True(Page(root, 3).activeSelf);
            // Stopped: a drag does nothing.
            Swipe(912, 112, 8);
            // A full swipe with release while stopped moves nothing and sends no DragBegin.
            Assert.Equal(0f, X(root, 3), 2);
            Assert.Equal(0, Count(target, "DragBegin"));
        }

        [Fact]
        public void Carousel_LiteDropsPagesAndEndsCannotBePassed()
        {
            // In the Lite edition the carousel keeps only 7 of the 10 numbered children, so page 7
            // becomes the last page.
            Lite(true);
            try
            {
                var c = Carousel(10, 7, out var target, out var root);
                // Counts children with numeric names, inactive ones included, to see how many
                // pages remain.
                Assert.Equal(7, root.GetComponentsInChildren<Transform>(true).Count(t => int.TryParse(t.name, out _)));

                // Page 7 is last: dragging left holds it, a fast fling keeps it.
                Swipe(912, 612, 5, release: false);
                // Sixty slow 5-pixel moves to the left leave the last page exactly at 0 while the
                // finger is still down.
                Assert.Equal(0f, X(root, 7), 2);
                Lift();
                // Three 100-pixel moves to the left are a fast fling, and page 7 still stays
                // selected, with page 6 at -1500.
                Swipe(700, 400, 100);
                Assert.Equal(7, c.Selected);
                Assert.Equal(0f, X(root, 7), 2);
                Assert.Equal(-1500f, X(root, 6), 2);

                // Page 1 is first: dragging right holds it.
                c = Carousel(3, 1, out target, out root);
                // This second scene has 3 pages with the first one selected, and an 800-unit drag
                // to the right leaves page 1 at 0.
                Swipe(112, 912, 8, release: false);
                Assert.Equal(0f, X(root, 1), 2);
                Lift();
                Swipe(300, 600, 100);
                Assert.Equal(1, c.Selected);
                Assert.Equal(0f, X(root, 1), 2);
                // The count is taken on the new scene's target, so 0 means neither the drag nor
                // the fling changed the page.
                Assert.Equal(0, Count(target, "NewSelect"));

                // Dragged 1000 left, then flicked right: it springs back, and a touch while still
                // past 750 takes page 2.
                Swipe(1000, 0, 8, release: false);
                // From x 0, after 125 moves to the left, a single 100-unit move to the right is
                // the flick. The finger then lifts, and only one frame passes before the new
                // press.
                Finger(TouchPhase.Moved, 100);
                Finger(TouchPhase.Ended, 100);
                Input.SetTouches();
                Frames.Step();
                // The press comes while the pages are still far from rest, and the press frame
                // itself commits page 2.
                Finger(TouchPhase.Began, 100);
                Assert.Equal(2, c.Selected);
            }
            finally { Lite(false); }
        }

        // ---- nav bar ----
        static GameObject Line, LeftM, RightM;

        /// <summary>
        /// Builds a bar at world y -300 whose Line holds one template item "1", with a Fon-shaded
        /// mesh and a Pic child, plus Left and Right marker renderers. After one frame it sends
        /// LoadLineItems, which the tests expect to fill Line with numbered items, then Init with
        /// the item to centre.
        /// </summary>
        static NavBar Bar(out PlayMakerFSM fsm, int init)
        {
            Scene(false);
            var bar = new GameObject("NavBar");
            // Screen y 84 is world y 84 - 384 = -300, so Mouse calls at y 84 land on this bar.
            bar.transform.position = new Vector3(0, -300, 0);
            bar.AddComponent<BoxCollider>();
            fsm = bar.AddComponent<PlayMakerFSM>();
            Line = Child(bar, "Line");
            var item = Child(Line, "1");
            item.AddComponent<MeshFilter>();
            item.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Fon"));
            var pic = Child(item, "Pic");
            pic.AddComponent<MeshFilter>();
            pic.AddComponent<MeshRenderer>();
            LeftM = Child(bar, "Left"); LeftM.AddComponent<MeshRenderer>();
            RightM = Child(bar, "Right"); RightM.AddComponent<MeshRenderer>();
            var nb = bar.AddComponent<NavBar>();
            nb.inLine = 5;
            nb.MoveSpeed = 300;
            Frames.Step();
            bar.SendMessage("LoadLineItems");
            bar.SendMessage("Init", init);
            return nb;
        }

        /// <summary>
        /// Both helpers read the markers' current world positions. One step is a sixth of the
        /// Left-to-Right distance, and the centre slot is two steps right of Left.
        /// </summary>
        static float StepX { get { return (RightM.transform.position.x - LeftM.transform.position.x) / 6f; } }
        static float CentreX { get { return LeftM.transform.position.x + 2 * StepX; } }
        /// <summary>
        /// Item n is found by child order, n - 1, not by name.
        /// </summary>
        static Transform Item(int n) { return Line.transform.GetChild(n - 1); }
        static Material Mat(int n) { return Item(n).GetComponent<Renderer>().sharedMaterial; }

        /// <summary>
        /// Holds the mouse at (x, y) in the given button state for the given number of frames, so
        /// easing and snapping can finish.
        /// </summary>
        static void Mouse(float x, float y, bool down, int frames = 1)
        {
            Input.SetMouse(new Vector3(x, y, 0), down);
            Frames.Steps(frames);
        }

        [Fact]
        public void NavBar_LoadsItemsAndScrollsChosenToCentre()
        {
            // In the Full edition, LoadLineItems yields 33 items whose Pic material and mesh names
            // match each item's number, with no error logged.
            var nb = Bar(out var fsm, 10);
            var fon2 = Resources.Load<Material>("_NavBar/Materials/Fon2");
            Assert.Equal(33, Line.transform.childCount);
            Assert.Equal("12", Item(12).name);
            Assert.Equal("12", Item(12).GetChild(0).GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal("33", Item(33).GetChild(0).GetComponent<MeshFilter>().sharedMesh.name);
            Assert.Empty(Debug.Errors);

            // Init(10): Step apart, item 10 in the centre slot and highlighted.
            Assert.Equal(StepX, Item(11).position.x - Item(10).position.x, 2);
            Assert.Equal(CentreX, Item(10).position.x, 2);
            Assert.Same(fon2, Mat(10));
            Assert.True(Item(10).gameObject.activeSelf);
            // Item 10 is on while item 20, ten steps off, is inactive.
            Assert.False(Item(20).gameObject.activeSelf);
            // Item 1's plain material, used later to check that an item losing the highlight gets
            // that same material back.
            var f1 = Mat(1);

            // The item number comes as a string. The call sends "click" and sets SelectedItem at
            // once, but the Line starts moving only on a later frame.
            fsm.gameObject.SendMessage("SetChooseNewItm", "12");
            Assert.Equal(1, Count(fsm, "click"));
            Assert.Equal(12, nb.SelectedItem);
            Frames.Step();
            // One frame in, item 12 is still right of centre, so the bar eases over several frames
            // instead of jumping.
            Assert.True(Item(12).position.x > CentreX + 1);
            Frames.Steps(90);
            Assert.Equal(CentreX, Item(12).position.x, 2);
            Assert.Same(fon2, Mat(12));
            // The highlight swaps both the Fon2 material and the Fon2 mesh on the chosen item.
            Assert.Same(Resources.Load<Mesh>("_NavBar/Meshes/Fon2"), Item(12).GetComponent<MeshFilter>().sharedMesh);
            Assert.Same(f1, Mat(10));

            // Each step call moves the selection by one item. Two StepToLeft calls in the same
            // frame both count, taking 13 to 11.
            fsm.gameObject.SendMessage("StepToRight");
            Frames.Steps(90);
            Assert.Equal(13, nb.SelectedItem);
            Assert.Equal(CentreX, Item(13).position.x, 2);
            fsm.gameObject.SendMessage("StepToLeft");
            fsm.gameObject.SendMessage("StepToLeft");
            Frames.Steps(90);
            Assert.Equal(11, nb.SelectedItem);
            Assert.Equal(CentreX, Item(11).position.x, 2);
            // SetNewItm takes an int and moves nine items in one call, and 120 frames give the
            // longer slide time to settle.
            fsm.gameObject.SendMessage("SetNewItm", 20);
            Frames.Steps(120);
            Assert.Equal(CentreX, Item(20).position.x, 2);
            Assert.Same(fon2, Mat(20));
            Assert.Same(f1, Mat(11));
        }

        [Fact]
        public void NavBar_DragSnapsToStepAndLeavingVerticallyEndsIt()
        {
            var nb = Bar(out var fsm, 10);
            var bar = fsm.gameObject;
            // The Line's x before the drag, used as the reference for the drag distance.
            float line0 = Line.transform.position.x;
            // Presses at the centre of the bar's row before DragOn. Thirty 8-pixel moves to the
            // left then shift the Line by exactly 240 units.
            Mouse(512, 84, true);
            bar.SendMessage("DragOn");
            for (int i = 1; i <= 30; i++) Mouse(512 - 8 * i, 84, true);
            Assert.Equal(line0 - 240, Line.transform.position.x, 2);
            // Released 1.4 steps left: snaps on to the next whole step left (item 12 centred).
            bar.SendMessage("DragOff");
            // The 90 released frames let the snap finish. The snap moves the Line, but
            // SelectedItem stays at 10.
            Mouse(272, 84, false, 90);
            Assert.Equal(CentreX, Item(12).position.x, 2);
            Assert.Equal(10, nb.SelectedItem);

            // Right by 100, then out above the bar: the drag ends, "DragOff" goes to the FSM.
            Mouse(272, 84, true);
            bar.SendMessage("DragOn");
            for (int i = 1; i <= 10; i++) Mouse(272 + 10 * i, 84, true);
            // Screen y 300 is world y -84, far above the bar at -300, so the pointer leaves it
            // vertically with the button still held.
            Mouse(372, 300, true);
            Assert.Equal(1, Count(fsm, "DragOff"));
            // A later move with the button held no longer drags. The Line settles with item 11
            // centred, and no second DragOff is sent.
            Mouse(100, 84, true, 90);
            Assert.Equal(CentreX, Item(11).position.x, 2);
            Assert.Equal(1, Count(fsm, "DragOff"));
        }

        [Fact]
        public void NavBar_LitePauseStopAndBadNames()
        {
            Lite(true);
            try
            {
                // In the Lite edition only 7 items load, and Init(2) centres item 2.
                var nb = Bar(out var fsm, 2);
                var bar = fsm.gameObject;
                Assert.Equal(7, Line.transform.childCount);
                Assert.Equal(CentreX, Item(2).position.x, 2);

                // Paused, a choice waits; PauseOff lets it run.
                bar.SendMessage("PauseOn");
                bar.SendMessage("SetChooseNewItm", "3");
                // The Line's x while paused, compared after 30 frames to show it stood still.
                float x = Line.transform.position.x;
                Frames.Steps(30);
                Assert.Equal(x, Line.transform.position.x);
                bar.SendMessage("PauseOff");
                Frames.Steps(90);
                Assert.Equal(CentreX, Item(3).position.x, 2);

                // Stopped: no click, no change, no move; Play resumes.
                bar.SendMessage("Stop");
                bar.SendMessage("SetChooseNewItm", "4");
                bar.SendMessage("StepToRight");
                Frames.Steps(30);
                // The single click is still the one from choosing 3, so while stopped neither
                // SetChooseNewItm nor StepToRight had any effect.
                Assert.Equal(1, Count(fsm, "click"));
                Assert.Equal(3, nb.SelectedItem);
                // After Play, stepping works again, taking the selection from 3 back to 2.
                bar.SendMessage("Play");
                bar.SendMessage("StepToLeft");
                Frames.Steps(90);
                Assert.Equal(2, nb.SelectedItem);
                Assert.Equal(CentreX, Item(2).position.x, 2);

                // Not a number, or no such item (12 of 7): nothing changes.
                x = Line.transform.position.x;
                // A name that is not a number sends no click. The next three calls use numbers
                // outside 1 to 7, as strings and as an int.
                bar.SendMessage("SetChooseNewItm", "abc");
                Assert.Equal(1, Count(fsm, "click"));
                bar.SendMessage("SetChooseNewItm", "12");
                bar.SendMessage("SetChooseNewItm", "0");
                bar.SendMessage("SetNewItm", 8);
                Frames.Steps(30);
                Assert.Equal(2, nb.SelectedItem);
                Assert.Equal(x, Line.transform.position.x);
                // Four bad inputs: the test expects three "Invalid parameter" errors, with neither
                // the Line nor the selection moved.
                Assert.Equal(3, Debug.Errors.Count(e => e.Contains("Invalid parameter")));
            }
            finally { Lite(false); }
        }

        // ---- stories drag ----
        static ELTELIO_StoriesDrag Stories(int selected, out PlayMakerFSM fsm, out GameObject stories)
        {
            // Only the selected story of the 33 children starts active.
            Scene(false);
            stories = new GameObject("Stories");
            stories.AddComponent<BoxCollider>().size = new Vector3(4000, 4000, 1);
            for (int i = 1; i <= 33; i++) Child(stories, i.ToString()).SetActive(i == selected);
            fsm = stories.AddComponent<PlayMakerFSM>();
            // A ChangeDist of 300 is the release distance the tests measure against: 400 changes
            // the story and 200 does not. The three FsmGameObjects receive the left, right and
            // centre stories.
            var drag = new ELTELIO_StoriesDrag
            {
                Stories = stories, Selected = selected, ChangeDist = 300,
                LeftSt = new FsmGameObject(), RightSt = new FsmGameObject(), CenterSt = new FsmGameObject(),
                ToLeft = FsmEvent.GetFsmEvent("ToLeft"), ToRight = FsmEvent.GetFsmEvent("ToRight"), ToCenter = FsmEvent.GetFsmEvent("ToCenter")
            };
            // The global MouseMT/Down transition enters Drag, which runs the action. ToLeft,
            // ToRight and ToCenter each lead to a state named after their direction, so
            // ActiveStateName shows which event the action sent.
            fsm.AddState("Idle");
            fsm.AddState("Drag", drag);
            foreach (var s in new[] { "Left", "Right", "Center" })
            {
                fsm.AddState(s);
                fsm.AddTransition("Drag", "To" + s, s);
            }
            fsm.AddGlobalTransition("MouseMT/Down", "Drag");
            return drag;
        }

        // Press at x, move to x + dx, hold while the story eases in, release.
        static void MouseDrag(float x, float dx)
        {
            // Screen y 384 is world y 0. Ten equal moves are followed by 150 frames held still at
            // the end point.
            Mouse(x, 384, true);
            for (int i = 1; i <= 10; i++) Mouse(x + dx * i / 10, 384, true);
            Mouse(x + dx, 384, true, 150);
        }

        [Fact]
        public void StoriesDrag_FollowsFingerAndSendsByDistance()
        {
            var drag = Stories(5, out var fsm, out var st);
            // A 400-unit drag to the left puts story 5 at -400, with 4 and 6 at -1900 and 1100,
            // 1500 to either side. It also switches 6 on as a child of 5.
            MouseDrag(512, -400);
            Assert.Equal("Drag", fsm.ActiveStateName);
            Assert.Equal(-400f, X(st, 5), 2);
            Assert.Equal(-1900f, X(st, 4), 2);
            Assert.Equal(1100f, X(st, 6), 2);
            Assert.True(Page(st, 6).activeSelf);
            Assert.Same(Page(st, 5).transform, Page(st, 6).transform.parent);
            // Released 400 units to the left, beyond ChangeDist, so ToLeft is sent and the three
            // slots are filled around story 5.
            Mouse(112, 384, false);
            Assert.Equal("Left", fsm.ActiveStateName);
            Assert.Equal("4", drag.LeftSt.Value.name);
            Assert.Equal("6", drag.RightSt.Value.name);
            Assert.Equal("5", drag.CenterSt.Value.name);

            // Less than ChangeDist: back to centre.
            MouseDrag(400, 200);
            // 200 units is under ChangeDist, so the release sends ToCenter.
            Mouse(600, 384, false);
            Assert.Equal("Center", fsm.ActiveStateName);
            // Past ChangeDist to the right.
            MouseDrag(300, 400);
            // Spacing stays at 1500 during a drag to the right as well.
            Assert.Equal(1500f, X(st, 6) - X(st, 5), 2);
            Mouse(700, 384, false);
            Assert.Equal("Right", fsm.ActiveStateName);
        }

        [Fact]
        public void StoriesDrag_FirstAndLastStoryHoldAtCentre()
        {
            // Story 1 has no left neighbour. A 500-unit drag to the right leaves it at 0, the
            // release sends ToCenter, and LeftSt stays null.
            var drag = Stories(1, out var fsm, out var st);
            MouseDrag(300, 500);
            Assert.Equal(0f, X(st, 1), 2);
            Mouse(800, 384, false);
            Assert.Equal("Center", fsm.ActiveStateName);
            Assert.Null(drag.LeftSt.Value);
            Assert.Equal("2", drag.RightSt.Value.name);

            // Story 33, the last one built, mirrors this for a drag to the left, with RightSt
            // null.
            drag = Stories(33, out fsm, out st);
            MouseDrag(800, -500);
            Assert.Equal(0f, X(st, 33), 2);
            Mouse(300, 384, false);
            Assert.Equal("Center", fsm.ActiveStateName);
            Assert.Null(drag.RightSt.Value);
            Assert.Equal("32", drag.LeftSt.Value.name);
        }
    }
}
