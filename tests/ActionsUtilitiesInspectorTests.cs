/*
 * Exercises PlayMaker state actions, small scene utilities and inspector pieces inside the engine
 * test host, driving each through real FSMs and simulated frames. Act builds an action, Fsm wires
 * it into a small state machine, and Go fires the global "Go" event so the actions run on entering
 * "Run". Tests then read the FSM's active state, its received events and the Fsm variables the
 * actions wrote. Time passes only through Frames.Step and Frames.Steps, so deferred, per-frame or
 * delayed work is checked right after a chosen number of steps. Registered resources, mouse state
 * set through Input, and the messages in Debug.Errors and Debug.Logs let each test feed inputs and
 * read outcomes.
 */
using System;
using FullInspector;
using FullInspector.Internal;
using FullInspector.Serializers.FullSerializer;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // PlayMaker actions, small utilities, inspector pieces.
    public class ActionsUtilitiesInspectorTests : EngineTest
    {
        // An action as the PlayMaker editor adds it (Reset), then set up by the host.
        static T Act<T>(Action<T> set) where T : FsmStateAction, new()
        {
            var a = new T();
            // Reset comes before set, so defaults the action assigns in Reset cannot overwrite the
            // values the test gives it.
            a.Reset();
            set(a);
            return a;
        }

        // An FSM: "Idle" at start, event "Go" enters "Run" with the actions, FINISHED goes to "Done".
        static PlayMakerFSM Fsm(params FsmStateAction[] actions)
        {
            // Each call makes a fresh GameObject, so FSMs built in one test never share state with
            // another.
            var fsm = new GameObject("fsm").AddComponent<PlayMakerFSM>();
            fsm.AddState("Idle");
            fsm.AddState("Run", actions);
            fsm.AddState("Done");
            // Only FINISHED leaves Run, so an action that never finishes (everyFrame, for example)
            // keeps the FSM in Run, which several asserts rely on.
            fsm.AddTransition("Run", "FINISHED", "Done");
            // A global transition lets "Go" enter Run from any state, including Run itself and
            // Done, which is how the RandomVelocity loop reruns its action.
            fsm.AddGlobalTransition("Go", "Run");
            return fsm;
        }

        /// <summary>
        /// Builds the FSM and enters Run at once; actions that finish on entry carry it on to Done
        /// before Go returns.
        /// </summary>
        static PlayMakerFSM Go(params FsmStateAction[] actions)
        {
            var fsm = Fsm(actions);
            fsm.SendEvent("Go");
            return fsm;
        }

        static void Near(Vector3 want, Vector3 got)
        {
            // Compares by the length of the difference vector, so any total error below 1e-4 over
            // all three axes passes, which absorbs float rounding from rotations.
            Assert.True((want - got).magnitude < 1e-4f, "want " + want + ", got " + got);
        }

        /// <summary>
        /// The synchronous case spawns on entry and fires finishLoad; the async case only fills
        /// storeObject after a frame step; both missing cases only log.
        /// </summary>
        [Fact]
        public void CreateObjectFromPrefab_SpawnsSyncAtSpawnPoint_AsyncNextFrame_LogsMissing()
        {
            Resources.Register("Prefabs/Star", new GameObject("Star"));
            var point = new GameObject("Point");
            point.transform.position = new Vector3(1, 2, 0);
            point.transform.eulerAngles = new Vector3(0, 0, 90);
            var stored = new FsmGameObject("star");
            var sync = Fsm(Act<CreateObjectFromPrefab>(a =>
            {
                // The load address is baseAddr followed by the name's string, here Prefabs/Star,
                // matching the registered key.
                a.baseAddr = "Prefabs/"; a.name = new FsmVar(VariableType.String, "Star");
                a.spawnPoint = point; a.position = new Vector3(0, 1, 0); a.storeObject = stored;
                a.finishLoad = FsmEvent.GetFsmEvent("Loaded");
            }));
            // finishLoad sends "Loaded", which leads somewhere only once this state and transition
            // exist; ending in Loaded shows that event was sent instead of FINISHED.
            sync.AddState("Loaded");
            sync.AddTransition("Run", "Loaded", "Loaded");
            sync.SendEvent("Go");
            Assert.Equal("Loaded", sync.ActiveStateName);
            Assert.Equal("Star(Clone)", stored.Value.name);
            // The spawn point is at (1,2,0) turned 90 degrees about z; adding (0,1,0) unrotated
            // gives (1,3,0), whereas rotating the offset first would give (0,2,0).
            Near(new Vector3(1, 3, 0), stored.Value.transform.position);   // offset in world axes
            Assert.Equal(90f, stored.Value.transform.eulerAngles.z, 3);     // the spawn point's rotation

            // Async, no spawn point: the position and rotation given, one frame later.
            var later = new FsmGameObject("later");
            var async = Go(Act<CreateObjectFromPrefab>(a =>
            {
                a.Async = true; a.baseAddr = "Prefabs/"; a.name = new FsmVar(VariableType.String, "Star");
                a.position = new Vector3(4, 0, 0); a.rotation = new Vector3(0, 0, 45); a.storeObject = later;
            }));
            // The asynchronous load has not completed on entry, so storeObject is still empty.
            Assert.Null(later.Value);
            Frames.Step();
            Assert.Equal("Done", async.ActiveStateName);
            Near(new Vector3(4, 0, 0), later.Value.transform.position);
            Assert.Equal(45f, later.Value.transform.eulerAngles.z, 3);

            // A missing prefab, in a start state entered on the FSM's Start: logged.
            var missing = Fsm(Act<CreateObjectFromPrefab>(a => { a.baseAddr = "Prefabs/"; a.name = new FsmVar(VariableType.String, "Nope"); }));
            // No Go event is sent here; the frame step alone must enter Run, so the error proves
            // actions in a start state also run.
            missing.SetStartState("Run");
            Frames.Step();
            // The logged text is the fixed prefix joined directly to baseAddr plus name, with no
            // separator added.
            Assert.Contains("Cant load prefab !!!Prefabs/Nope", Debug.Errors);
            // Missing and loaded async: logged, and the action still finishes.
            var lost = Go(Act<CreateObjectFromPrefab>(a => { a.Async = true; a.baseAddr = "Prefabs/"; a.name = new FsmVar(VariableType.String, "Nope"); }));
            Frames.Step();
            // Done shows FINISHED is still sent after a failed async load, so an FSM waiting on
            // the action does not stay in Run.
            Assert.Equal("Done", lost.ActiveStateName);
            Assert.Contains("Cant async load prefab !!!Prefabs/Nope", Debug.Errors);
        }

        [Fact]
        public void VariableActions_FlipDelaySwapNullCheckAndRandomVelocity()
        {
            var once = new FsmBool("once");
            // An FsmBool starts false, so one flip on entry makes it true, and the action then
            // finishes into Done.
            var fsm = Go(Act<ELTELIO_BoolFlip>(a => a.boolVariable = once));
            Assert.True(once.Value);
            Assert.Equal("Done", fsm.ActiveStateName);

            var every = new FsmBool("every");
            Go(Act<ELTELIO_BoolFlip>(a => { a.boolVariable = every; a.everyFrame = true; }));
            Assert.True(every.Value);   // flipped on entry, then each frame
            // Each step flips again, giving true, false, true across the entry and two frames.
            Frames.Step();
            Assert.False(every.Value);
            Frames.Step();
            Assert.True(every.Value);

            var late = new FsmBool("late");
            var delayed = Go(Act<SetBoolValueWithDelay>(a => { a.boolVariable = late; a.boolValue = true; a.delay = 0.5f; }));
            // Two quarter-second steps: at 0.25 s the 0.5 s delay is not reached, at 0.5 s the
            // value is set and the action finishes.
            Frames.Step(0.25f);
            Assert.False(late.Value);
            Frames.Step(0.25f);
            Assert.True(late.Value);
            Assert.Equal("Done", delayed.ActiveStateName);

            GameObject x = new GameObject("x"), y = new GameObject("y");
            var v1 = new FsmGameObject("v1") { Value = x };
            var v2 = new FsmGameObject("v2") { Value = y };
            Go(Act<SwapValue>(a => { a.Var1 = v1; a.Var2 = v2; }));
            Assert.Same(y, v1.Value);
            Assert.Same(x, v2.Value);

            var isNull = FsmEvent.GetFsmEvent("isNull");
            var notNull = FsmEvent.GetFsmEvent("isNotNull");
            // An FsmGameObject with no Value counts as null; v1 holds y after the swap above, so
            // the second check sees an object.
            var n1 = Go(Act<ELTELIO_isNull>(a => { a.Var = new FsmVar(new FsmGameObject("g")); a.isNull = isNull; a.isNotNull = notNull; }));
            var n2 = Go(Act<ELTELIO_isNull>(a => { a.Var = new FsmVar(v1); a.isNull = isNull; a.isNotNull = notNull; }));
            // ReceivedEvents records what each action sent; it is checked instead of a state
            // because this FSM has no transitions for these events.
            Assert.Contains("isNull", n1.ReceivedEvents);
            Assert.Contains("isNotNull", n2.ReceivedEvents);

            // |x| + |y| = max on every entry, with both signs.
            FsmFloat vx = new FsmFloat("x"), vy = new FsmFloat("y");
            // Go already entered Run once; each SendEvent in the loop re-enters Run through the
            // global transition and draws new values.
            var rnd = Go(Act<RandomVelocity>(a => { a.MaxSumOfVelocity = 5f; a.X = vx; a.Y = vy; }));
            bool negX = false, posX = false, negY = false, posY = false;
            for (int i = 0; i < 40; i++)
            {
                rnd.SendEvent("Go");
                // Precision 4 compares to four decimal places, e.g. -2.1 and 2.9 give 5 in summed
                // magnitude.
                Assert.Equal(5f, Math.Abs(vx.Value) + Math.Abs(vy.Value), 4);
                negX |= vx.Value < 0; posX |= vx.Value > 0; negY |= vy.Value < 0; posY |= vy.Value > 0;
            }
            // The flags collect every sign seen across the forty re-entries; the assert needs all
            // four.
            Assert.True(negX && posX && negY && posY);
        }

        [Fact]
        public void TransformActions_PositionParentBoundsAndLoadedArt()
        {
            GameObject o1 = new GameObject("o1"), o2 = new GameObject("o2"), o3 = new GameObject("o3"), t = new GameObject("t");
            o1.transform.position = new Vector3(1, 1, 1);
            o3.transform.position = new Vector3(0, 0, -1);
            t.transform.position = new Vector3(7, 8, 9);
            // All three actions run in one state, in order, on the same entry.
            var pos = Go(
                Act<SetPositionTo>(a => { a.gameObject = new FsmOwnerDefault(o1); a.target = new FsmOwnerDefault((GameObject)null); a.x = 3f; }),
                Act<SetPositionTo>(a => { a.gameObject = new FsmOwnerDefault(o2); a.target = new FsmOwnerDefault(t); a.vector = new Vector3(1, 2, 3); a.y = 5f; }),
                Act<SetPositionTo>(a => { a.gameObject = new FsmOwnerDefault(o3); a.target = new FsmOwnerDefault(t); a.z = 0f; a.everyFrame = true; }));
            Near(new Vector3(3, 1, 1), o1.transform.position);   // empty target: own position, x set
            // Target t is at (7,8,9), the vector (1,2,3) replaces it, then y = 5 replaces the
            // vector's y, giving (1,5,3).
            Near(new Vector3(1, 5, 3), o2.transform.position);   // vector over target, y over vector
            Near(new Vector3(0, 0, -1), o3.transform.position);  // everyFrame: nothing on entry
            Frames.Step();
            // After one frame o3 takes t's position (7,8,9) with z forced to 0.
            Near(new Vector3(7, 8, 0), o3.transform.position);
            t.transform.position = new Vector3(2, 2, 2);
            Frames.Step();
            // Moving t and stepping again moves o3 with it, so the target is read each frame, not
            // captured on entry.
            Near(new Vector3(2, 2, 0), o3.transform.position);
            // The everyFrame action keeps the state from finishing, so the FSM stays in Run.
            Assert.Equal("Run", pos.ActiveStateName);

            var parent = new GameObject("parent");
            parent.transform.position = new Vector3(1, 1, 0);
            parent.transform.eulerAngles = new Vector3(0, 0, 30);
            GameObject c1 = new GameObject("c1"), c2 = new GameObject("c2");
            c1.transform.position = c2.transform.position = new Vector3(5, 0, 0);
            // c1 resets its local position and rotation, so it lands on the parent's world pose
            // (1,1,0) at 30 degrees; c2 resets neither and keeps its world position (5,0,0).
            Go(Act<ELTELIO_SetParent>(a => { a.gameObject = new FsmOwnerDefault(c1); a.parent = new FsmOwnerDefault(parent); a.resetLocalPosition = true; a.resetLocalRotation = true; }),
               Act<ELTELIO_SetParent>(a => { a.gameObject = new FsmOwnerDefault(c2); a.parent = new FsmOwnerDefault(parent); }));
            Assert.Same(parent.transform, c1.transform.parent);
            Near(new Vector3(1, 1, 0), c1.transform.position);
            Assert.Equal(30f, c1.transform.eulerAngles.z, 3);
            Assert.Same(parent.transform, c2.transform.parent);
            Near(new Vector3(5, 0, 0), c2.transform.position);

            // Bounds offsets: half the world size; an offset not asked for stays.
            var box = new GameObject("box");
            // The mesh spans 2 units in x and 1 in y; scaled by (1.5,2,1) the world bounds are 3
            // by 2, so the half-widths are 1.5 and the half-height is 1.
            box.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, -0.5f, 0), new Vector3(1, 0.5f, 0) } };
            box.AddComponent<MeshRenderer>();
            box.transform.localScale = new Vector3(1.5f, 2, 1);
            FsmFloat left = new FsmFloat("l"), right = new FsmFloat("r"), top = new FsmFloat("t"), bot = new FsmFloat("b") { Value = -1 };
            Go(Act<ELTELIO_GetBoundsOffset>(a =>
            {
                a.Owner = new FsmOwnerDefault(box); a.GetLeftOffset = true; a.LeftOffset = left; a.GetRightOffset = true;
                a.RightOffset = right; a.GetTopOffset = true; a.TopOffset = top; a.BotOffset = bot;
            }));
            Assert.Equal(1.5f, left.Value, 4);
            Assert.Equal(1.5f, right.Value, 4);
            Assert.Equal(1f, top.Value, 4);
            // BotOffset was given -1 and its Get flag stays false, so the value is untouched and
            // exact equality holds.
            Assert.Equal(-1f, bot.Value);

            // Material by int name, mesh by string name; then both by the object's name, mesh missing.
            Material m5 = new Material((Shader)null), m12 = new Material((Shader)null);
            var fon = new Mesh();
            Resources.Register("Art/5", m5);
            Resources.Register("Art/Fon2", fon);
            // Art/12 is registered only as a material, so loading it as a mesh for the object
            // named 12 fails.
            Resources.Register("Art/12", m12);
            var card = new GameObject("card");
            card.AddComponent<MeshRenderer>();
            card.AddComponent<MeshFilter>();
            var other = new GameObject("12");   // no renderer: one is added
            var keep = new Mesh();
            other.AddComponent<MeshFilter>().sharedMesh = keep;
            FsmMaterial matOut = new FsmMaterial("m");
            FsmObject meshOut = new FsmObject("me");
            Go(Act<ELTELIO_LoadNewMaterialAndMesh>(a =>
            {
                // MaterialIntName 5 is appended to the base address, giving Art/5; the mesh string
                // name gives Art/Fon2.
                a.Owner = new FsmOwnerDefault(card); a.LoadMaterial = true; a.BaseMaterialAddr = "Art/"; a.MaterialIntName = 5;
                a.MaterialResult = matOut; a.LoadMesh = true; a.BaseMeshAddr = "Art/"; a.MeshStringName = "Fon2"; a.MeshResult = meshOut;
            }),
               Act<ELTELIO_LoadNewMaterialAndMesh>(a =>
            {
                // No names are given here, so both loads fall back to the object's name and both
                // addresses become Art/12.
                a.Owner = new FsmOwnerDefault(other); a.LoadMaterial = true; a.BaseMaterialAddr = "Art/";
                a.LoadMesh = true; a.BaseMeshAddr = "Art/";
            }));
            Assert.Same(m5, card.GetComponent<Renderer>().sharedMaterial);
            Assert.Same(m5, matOut.Value);
            Assert.Same(fon, card.GetComponent<MeshFilter>().sharedMesh);
            Assert.Same(fon, meshOut.Value);
            Assert.Same(m12, other.GetComponent<Renderer>().sharedMaterial);
            // The failed mesh load leaves the existing sharedMesh in place and goes to Debug.Logs,
            // with the address in parentheses.
            Assert.Same(keep, other.GetComponent<MeshFilter>().sharedMesh);
            Assert.Contains("Cant load mesh ! (Art/12)", Debug.Logs);
        }

        [Fact]
        public void InputActions_MouseDownThroughInputMT_ThenUIisTouchingBranches()
        {
            MainCamera();
            new GameObject("input").AddComponent<InputMT>();
            var button = new GameObject("button");
            button.AddComponent<BoxCollider>();
            button.AddComponent<ButtonWidget>();
            var pressed = new FsmBool("pressed");
            var touching = new FsmBool("touching");
            var fsm = Fsm(Act<GetMouseButtonDownNow>(a => { a.isDown = FsmEvent.GetFsmEvent("down"); a.isUp = FsmEvent.GetFsmEvent("up"); a.storeResult = pressed; }));
            // Check runs UIisTouching, which both stores its result and sends busy or free.
            fsm.AddState("Check", Act<UIisTouching>(a => { a.result = touching; a.if_true = FsmEvent.GetFsmEvent("busy"); a.if_false = FsmEvent.GetFsmEvent("free"); }));
            fsm.AddState("Busy");
            fsm.AddState("Free");
            fsm.AddTransition("Run", "down", "Check");
            fsm.AddTransition("Run", "up", "Done");
            fsm.AddTransition("Check", "busy", "Busy");
            fsm.AddTransition("Check", "free", "Free");
            // "Poll" enters "Run" within the next frame, as a state that finishes on update does.
            fsm.AddState("Wait", Act<SetBoolValueWithDelay>(a => { a.boolVariable = new FsmBool("w"); a.boolValue = true; a.delay = 0f; }));
            fsm.AddTransition("Wait", "FINISHED", "Run");
            fsm.AddGlobalTransition("Poll", "Wait");

            // Not pressed on entry: isUp at once.
            Frames.Step();
            fsm.SendEvent("Poll");
            Frames.Step();
            // With the button up, isUp is sent and the up transition ends in Done.
            Assert.Equal("Done", fsm.ActiveStateName);
            Assert.False(pressed.Value);

            // A press on empty screen: no widget touched.
            Input.SetMouse(new Vector3(10, 10, 0), true);
            fsm.SendEvent("Poll");
            Frames.Step();
            Assert.True(pressed.Value);
            // The press at (10,10) hits no collider, so UIisTouching reports false and sends free.
            Assert.Equal("Free", fsm.ActiveStateName);
            Assert.False(touching.Value);

            // Releasing and stepping a frame clears the press, so the next press starts from a
            // released button.
            Input.SetMouse(new Vector3(10, 10, 0), false);
            Frames.Step();
            Input.SetMouse(new Vector3(512, 384, 0), true);   // on the button
            fsm.SendEvent("Poll");
            Frames.Step();
            // Now UIisTouching sees the ButtonWidget under the pointer and takes the busy branch.
            Assert.Equal("Busy", fsm.ActiveStateName);
            Assert.True(touching.Value);
        }

        [Fact]
        public void Utilities_FpsLabel_TapExit_SleepTimeout_MultiTouchOff()
        {
            MainCamera();
            new GameObject("input").AddComponent<InputMT>();
            var exit = new GameObject("exit");
            exit.AddComponent<BoxCollider>();
            exit.AddComponent<Exit>();
            new GameObject("fps").AddComponent<MgFps>();
            var sleep = new GameObject("sleep").AddComponent<Sleep>();
            sleep.SleepTime = 120;
            new GameObject("touch").AddComponent<DisableMultiTouch>();

            // After nine 0.02 s frames the frame-rate cap and sleep timeout are already applied,
            // but multitouch is still on.
            Frames.Steps(9, 0.02f);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(120, Screen.sleepTimeout);
            Assert.True(Input.multiTouchEnabled);
            Frames.Step(0.02f);
            Assert.False(Input.multiTouchEnabled);   // the tenth frame

            // Over each 0.25 s: the mean of the frames' own rates.
            Frames.Steps(3, 0.02f);
            // Thirteen frames at 0.02 s reach 0.26 s, past 0.25; each frame's own rate is 1 / 0.02
            // = 50, so the mean is 50.0, printed with two leading spaces and one decimal.
            Assert.Contains("  50.0 fps", GUILayout.Labels);
            Frames.Steps(4, 0.05f);
            Frames.Steps(3, 0.02f);
            // The next window holds four 0.05 s frames (rate 20) and three 0.02 s frames (rate
            // 50), ending at 0.26 s; (4 × 20 + 3 × 50) / 7 = 230 / 7 ≈ 32.857, shown as 32.9, not
            // the 7 / 0.26 ≈ 26.9 that frames over time would give.
            Assert.Contains("  32.9 fps", GUILayout.Labels);

            sleep.CanSleep = false;
            Frames.Step();
            // Clearing CanSleep applies NeverSleep on the next frame; setting it back restores
            // SleepTime on the frame after.
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            sleep.CanSleep = true;
            Frames.Step();
            Assert.Equal(120, Screen.sleepTimeout);

            // A press over the exit object's collider calls Application.Quit within that frame.
            Assert.False(Application.QuitCalled);
            Input.SetMouse(new Vector3(512, 384, 0), true);
            Frames.Step();
            Assert.True(Application.QuitCalled);
        }

        [Fact]
        public void LetterSize_ByIndexAndLetter_UriLabel_ByPlatform()
        {
            // Indices 0 to 32 give the sizes asserted here; 33 and -1 fall outside that range and
            // both give 148.
            Assert.Equal(140f, LetterSize.GetSize(0));
            Assert.Equal(104f, LetterSize.GetSize(32));
            Assert.Equal(148f, LetterSize.GetSize(33));
            Assert.Equal(148f, LetterSize.GetSize(-1));
            // The char overload gives 'а' the same size as index 0 and 'я' the same as index 32,
            // while the uppercase 'А' gives 148 like an out-of-range index.
            Assert.Equal(140f, LetterSize.GetSize('а'));
            Assert.Equal(94f, LetterSize.GetSize('ё'));
            Assert.Equal(104f, LetterSize.GetSize('я'));
            Assert.Equal(148f, LetterSize.GetSize('А'));

            var label = new GameObject("label").AddComponent<UriLabel>();
            // With no platform entries GetUri returns defaultUri.
            label.uriSettings.defaultUri = "https://example.org/app";
            Assert.Equal("https://example.org/app", label.GetUri());
            label.uriSettings.uri[RuntimePlatform.Android] = "market://details?id=app";
            // An entry for the current platform wins over the default; the host's platform matches
            // the Android entry here.
            Assert.Equal("market://details?id=app", label.GetUri());
            // Switching to a platform with no entry falls back to the default again.
            Application.platform = RuntimePlatform.WindowsPlayer;
            Assert.Equal("https://example.org/app", label.GetUri());
        }

        [Fact]
        public void MonoBehaviourSingleton_FindsCreatesHidesAndQuits()
        {
            // InputMT auto-creates one; Shadow2DManager (no attribute) gets a hidden placeholder.
            var created = InputMT.Instance;
            // InputMT.Instance creates an active object on first access and returns that same one
            // afterwards.
            Assert.NotNull(created);
            Assert.True(created.isActiveAndEnabled);
            Assert.Same(created, InputMT.Instance);
            // With no Shadow2DManager in the scene Instance gives null, and a second call still
            // gives null, so the placeholder made by the first call is never returned.
            Assert.Null(Shadow2DManager.Instance);
            Assert.Null(Shadow2DManager.Instance);

            // Scene ones replace the placeholder; with the registered one gone, the other is found.
            var first = new GameObject("m1").AddComponent<Shadow2DManager>();
            var second = new GameObject("m2").AddComponent<Shadow2DManager>();
            // The last Shadow2DManager added is the registered one.
            Assert.Same(second, Shadow2DManager.Instance);
            UnityEngine.Object.DestroyImmediate(second.gameObject);
            // Destroying it makes Instance search again and find the remaining one.
            Assert.Same(first, Shadow2DManager.Instance);

            // Quitting: null while playing; outside play mode the flag is cleared (restores it for others).
            first.SendMessage("OnApplicationQuit");
            // After OnApplicationQuit, Instance returns null while Application.isPlaying is true.
            var whileQuitting = Shadow2DManager.Instance;
            Application.isPlaying = false;
            // With isPlaying false the quitting flag is cleared and the scene object is returned
            // again.
            var inEditor = Shadow2DManager.Instance;
            Application.isPlaying = true;
            Assert.Null(whileQuitting);
            Assert.Same(first, inEditor);
        }

        // A user's control, as inspector users write them.
        class Doubler : tkControl<int, tkDefaultContext>
        {
            /// <summary>
            /// ShouldShow hides the control until the context has a label, DoEdit returns twice the
            /// value, and DoGetHeight adds the label's length, so each assert below can tell which
            /// method ran.
            /// </summary>
            public override bool ShouldShow(int obj, tkDefaultContext context, fiGraphMetadata metadata) { return context.Label != null; }
            protected override int DoEdit(Rect rect, int obj, tkDefaultContext context, fiGraphMetadata metadata) { return obj * 2; }
            protected override float DoGetHeight(int obj, tkDefaultContext context, fiGraphMetadata metadata) { return obj + context.Label.text.Length; }
        }

        [Fact]
        public void InspectorPieces_ProxyForwardsAndCasts_EditorNumbers_SerializersAndFoldout()
        {
            var md = new fiGraphMetadata();
            // The proxy wraps the typed Doubler so it can be called with object values, casting
            // them to int before forwarding.
            var proxy = new tkTypeProxy<int, tkDefaultContext, object, tkContextLabelRequest>(new Doubler());
            var context = new tkDefaultContext();
            Assert.False(proxy.ShouldShow(3, context, md));   // no label yet
            context.Label = new GUIContent("ab");
            Assert.True(proxy.ShouldShow(3, context, md));
            Assert.Equal(6, proxy.Edit(new Rect(0, 0, 10, 10), 3, context, md));
            // Height is the value 3 plus the length of "ab", 2, giving 5.
            Assert.Equal(5f, proxy.GetHeight(3, context, md));
            // A string cannot be cast to int, so the proxy's cast throws InvalidCastException
            // before Doubler is reached.
            Assert.Throws<InvalidCastException>(() => proxy.Edit(new Rect(), "3", context, md));

            var editor = new tkControlEditor(proxy);
            Assert.Same(proxy, editor.Control);
            // A fresh proxy reports Id 0.
            Assert.Equal(0, proxy.Id);

            var loaded = new fiLoadedSerializers();
            // Only the FullSerializer provider is loaded, and it is also the default.
            Assert.Equal(typeof(FullSerializerMetadata), loaded.DefaultSerializerProvider);
            Assert.Equal(new[] { typeof(FullSerializerMetadata) }, loaded.AllLoadedSerializerProviders);

            IGraphMetadataItemPersistent foldout = new tkFoldoutMetadata();
            // A collapsed foldout reports that it should be serialized; once expanded it reports
            // false.
            Assert.True(foldout.ShouldSerialize());
            ((tkFoldoutMetadata)foldout).IsExpanded = true;
            Assert.False(foldout.ShouldSerialize());
        }
    }
}
