/*
 * Checks the settings loader and the input layer through reflection and simulated mouse and touch
 * frames. Private statics are reset first: DropSettings clears AppSettings' cached instance so the
 * next Instance read loads again, and Scene clears ButtonAnim's busy flag before InputMT's first
 * idle frame. Objects sit on world y 0 and are reached through Px, which maps world x to the
 * screen for the default camera. Events reads and then empties each object's received FSM events,
 * so each call sees only what arrived since the previous one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Settings, InputMT, ButtonAnim, event hooks.
    public class InputAndButtonsTests : EngineTest
    {
        /// <summary>
        /// Instance and Static together let the same flags reach private instance fields through
        /// SetField and private statics through DropSettings and Scene.
        /// </summary>
        const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // AppSettings caches its instance: drop it so the next Instance loads again.
        static void DropSettings() { typeof(AppSettings).GetField("_instance", Priv).SetValue(null, null); }

        /// <summary>
        /// Looks the field up on the object's runtime type. GetField returns null for an unknown
        /// name, so a misspelt name fails here with a null reference.
        /// </summary>
        static void SetField(object o, string name, object value) { o.GetType().GetField(name, Priv).SetValue(o, value); }

        // Main camera and InputMT, then one idle frame: InputMT starts and sheds older tests' input.
        // ButtonAnim's static busy flag stays set when an older test ended mid-animation: cleared.
        static void Scene()
        {
            MainCamera();
            new GameObject("InputMT").AddComponent<InputMT>();
            // The target is null because isBusy is static.
            typeof(ButtonAnim).GetField("isBusy", Priv).SetValue(null, false);
            Frames.Step();
        }

        // Screen pixel of world (x, 0) for MainCamera(): 76.8 pixels a unit.
        static Vector3 Px(float x) { return new Vector3(512 + x * 76.8f, 384, 0); }

        /// <summary>
        /// The FSM collects the MouseMT events InputMT sends to the object. Each test adds its own
        /// collider.
        /// </summary>
        static GameObject Thing(string name, float x, float z = 0f)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, 0, z);
            go.AddComponent<PlayMakerFSM>();
            return go;
        }

        // Events the object's FSM got, without the per-frame Over and Drag; then forgets them.
        static string Events(GameObject go)
        {
            var list = go.GetComponent<PlayMakerFSM>().ReceivedEvents;
            // Over and Drag are dropped because they repeat every frame the pointer is on the
            // object or held. The rest are joined without the MouseMT/ prefix, for example
            // "Enter,Down,UpAsButton,Up".
            var s = string.Join(",", list.FindAll(e => e != "MouseMT/Over" && e != "MouseMT/Drag")).Replace("MouseMT/", "");
            // Clearing the list makes the next call report only newer events.
            list.Clear();
            return s;
        }

        /// <summary>
        /// One frame per call, so a Click is a press frame followed by a release frame at the same
        /// point.
        /// </summary>
        static void Mouse(float x, bool down) { Input.SetMouse(Px(x), down); Frames.Step(); }
        static void Touches(params Touch[] t) { Input.SetTouches(t); Frames.Step(); }
        /// <summary>
        /// The id tells fingers apart from frame to frame, and the delta is always zero here.
        /// </summary>
        static Touch T(int id, TouchPhase phase, float x) { return new Touch(id, phase, Px(x), Vector2.zero); }

        static void Click(float x) { Mouse(x, true); Mouse(x, false); }

        [Fact]
        public void Settings_FromFile_MissingOrEmptyGiveDefaults()
        {
            // The shipped settings file next to the test binary. It is moved aside to saved and
            // put back in finally.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Settings", "AppSettings.asset");
            var saved = file + ".t4";
            // Each check resets the engine and drops the cache, so Instance reads the file as it
            // is at that moment. In every file state the ids, PNS off and the 12 languages stay
            // the same, and only the edition follows the file.
            Action<MageAppType> check = edition =>
            {
                Frames.Reset();
                DropSettings();
                var app = AppSettings.Instance.appInfo;
                Assert.Equal(edition, app.ActiveAppType);
                Assert.Equal("com.ixlevan.dummy", app.BundleIdentifier);
                Assert.Equal("market://details?id=com.ixlevan.dummy", app.GetUriInStore());
                Assert.Equal("com.ixlevan.*", app.FullVersionAppId);
                Assert.False(AppSettings.Instance.PNS.enabled);
                Assert.Equal(12, AppSettings.Instance.UI.SupportedLang.Count);
            };
            try
            {
                check(MageAppType.Full); // the shipped file
                File.Move(file, saved);
                check(MageAppType.Full);
                // An empty file gives the same defaults as a missing one.
                File.WriteAllText(file, "");
                check(MageAppType.Full);
                // A file that names only the edition keeps every other default.
                File.WriteAllText(file, "{ \"appInfo\": { \"_activeAppType\": \"Lite\" } }");
                check(MageAppType.Lite);
            }
            finally
            {
                // Runs only if the move happened. The test's file is deleted, the shipped one is
                // moved back, and the cache is dropped so later tests reload it.
                if (File.Exists(saved)) { File.Delete(file); File.Move(saved, file); }
                DropSettings();
            }
        }

        [Fact]
        public void Settings_IdsPerEdition_PnsPerEdition_LanguagesRebuilt()
        {
            // Uses a fresh instance, and the finally drops it again so the changed fields do not
            // carry into later tests.
            DropSettings();
            var s = AppSettings.Instance;
            var app = s.appInfo;
            try
            {
                // Short ids as the inspector sets them; Single's is empty.
                SetField(app, "_shortBundleIds", new Dictionary<MageAppType, string> {
                    { MageAppType.Full, "abc" }, { MageAppType.Lite, "abclite" }, { MageAppType.Single, "" } });
                // Only Full's PNS entry is enabled, so s.PNS, which follows the active edition, is
                // true for Full and false once Lite is active.
                s.PNSList[MageAppType.Full].enabled = true;
                Assert.Equal("com.ixlevan.abc", app.BundleIdentifier);
                Assert.Equal("com.ixlevan.abclite", app.LiteVersionAppId);
                Assert.Equal("market://details?id=com.ixlevan.abc", app.GetUriInStore());
                // Given an id, the store link uses that id instead of the bundle id.
                Assert.Equal("market://details?id=x.y", app.GetUriInStore("x.y"));
                Assert.True(s.PNS.enabled);

                // Switching to Lite changes AppId to the lite id, while FullVersionAppId still
                // gives the Full one.
                app.ActiveAppType = MageAppType.Lite;
                Assert.Equal("com.ixlevan.abclite", app.AppId);
                Assert.Equal("com.ixlevan.abc", app.FullVersionAppId);
                Assert.False(s.PNS.enabled);

                // Single: its own (empty) id everywhere, and PNS settings of its own.
                app.ActiveAppType = MageAppType.Single;
                // An empty short id becomes the wildcard id for all three properties, and PNSList
                // still holds 3 entries.
                Assert.Equal("com.ixlevan.*", app.BundleIdentifier);
                Assert.Equal("com.ixlevan.*", app.FullVersionAppId);
                Assert.Equal("com.ixlevan.*", app.LiteVersionAppId);
                Assert.False(s.PNS.enabled);
                Assert.Equal(3, s.PNSList.Count);

                // A language list shorter than the enum (an older file) is rebuilt with the defaults.
                SetField(s.UI, "_supportedLang", new Dictionary<MageAppUILang, bool> { { MageAppUILang.en, false } });
                Assert.Equal(12, s.UI.SupportedLang.Count);
                Assert.True(s.UI.SupportedLang[MageAppUILang.en] && s.UI.SupportedLang[MageAppUILang.ru]);
                Assert.False(s.UI.SupportedLang[MageAppUILang.jp]);
            }
            finally { DropSettings(); }
        }

        [Fact]
        public void InputMT_MouseClickOnBox_MessagesAndFsmEvents()
        {
            Scene();
            var b = Thing("B", 0);
            b.AddComponent<BoxCollider>();
            var log = new List<string>();
            var todo = b.AddComponent<ToDo>();
            todo.onMouseDown = todo.onMouseUp = todo.onMouseUpAsButton = todo.onMouseExit = true;
            todo._onMouseDown.AddListener(() => log.Add("Down"));
            todo._onMouseUpAsButton.AddListener(() => log.Add("UpAsButton"));
            todo._onMouseUp.AddListener(() => log.Add("Up"));
            todo._onMouseExit.AddListener(() => log.Add("Exit"));

            Click(0);
            Assert.Equal("Down,UpAsButton,Up", string.Join(",", log));
            Assert.Equal("Enter,Down,UpAsButton,Up", Events(b));

            // Pressed, moved off and released there: exit and up, no click.
            log.Clear();
            Mouse(0, true);
            // Moving to world x 3, off the unit box, with the button held brings Exit. The release
            // there gives Up but no UpAsButton.
            Mouse(3, true);
            Mouse(3, false);
            Assert.Equal("Down,Exit,Up", string.Join(",", log));
            Assert.Equal("Down,Exit,Up", Events(b));
        }

        [Fact]
        public void InputMT_Fingers_LastSwitchesOnCollider_AnyAndFirst()
        {
            Scene();
            // Enables touch input for this scene, so the touches below drive the object events.
            Input.touchSupported = true;
            var a = Thing("A", -3);
            a.AddComponent<BoxCollider>();
            var b = Thing("B", 3);
            b.AddComponent<BoxCollider>();

            // Last (InputMT's start mode) with OnCollider: a new finger on empty space does not take
            // over, one on B does; A is released without a click, B is clicked.
            Touches(T(0, TouchPhase.Began, -3));
            // Finger 1 lands on empty space at x 0 while finger 0 holds A, and A keeps the
            // tracking.
            Touches(T(0, TouchPhase.Stationary, -3), T(1, TouchPhase.Began, 0));
            Assert.Equal("Enter,Down", Events(a));
            // Finger 2 lands on B and tracking switches: A receives Up with no UpAsButton, and B
            // takes over.
            Touches(T(0, TouchPhase.Stationary, -3), T(1, TouchPhase.Stationary, 0), T(2, TouchPhase.Began, 3));
            Assert.Equal("Up", Events(a));
            Touches(T(0, TouchPhase.Stationary, -3), T(2, TouchPhase.Stationary, 3));
            // Finger 2 ends on B, which gets the full click, and A later reports only an Exit.
            Touches(T(0, TouchPhase.Stationary, -3), T(2, TouchPhase.Ended, 3));
            Touches(T(0, TouchPhase.Stationary, -3));
            Assert.Equal("Exit", Events(a));
            Assert.Equal("Enter,Down,UpAsButton,Up", Events(b));
            // A frame with no touches clears all fingers before the mode changes.
            Touches();

            // First takes only a new touch, Any also a finger already down; neither switches.
            InputMT.trackingMode = InputMT.TrackingMode.First;
            // Finger 3 appears already Moved over A, not Began, so First ignores it.
            Touches(T(3, TouchPhase.Moved, -3));
            Assert.Equal("", Events(a));
            // Any takes the same Moved finger. Finger 4 beginning on B does not switch away from
            // A, which gets the whole click when all touches end, while B's only new event is an
            // Exit.
            InputMT.trackingMode = InputMT.TrackingMode.Any;
            Touches(T(3, TouchPhase.Moved, -3));
            Touches(T(3, TouchPhase.Stationary, -3), T(4, TouchPhase.Began, 3));
            Touches();
            Assert.Equal("Enter,Down,UpAsButton,Up", Events(a));
            Assert.Equal("Exit", Events(b));
        }

        [Fact]
        public void InputMT_2DAgainst3DHit_ByRaycastPreference()
        {
            Scene();
            var box = Thing("Box", 0);
            box.AddComponent<BoxCollider>();
            // The camera is at z -10 looking down +z, so the circle at z 1 is farther than the
            // box, and the polygon at z -1 is nearer than box2.
            var circle = Thing("Circle", 0, 1f); // behind the box
            circle.AddComponent<CircleCollider2D>();
            var box2 = Thing("Box2", 3);
            box2.AddComponent<BoxCollider>();
            var poly = Thing("Poly", 3, -1f); // before the box
            poly.AddComponent<PolygonCollider2D>();
            var all = new[] { box, circle, box2, poly };
            // Clicks at x and returns the objects that got UpAsButton. Because Events clears every
            // object's list, each call starts clean.
            Func<float, string> clicked = x =>
            {
                Click(x);
                return string.Join(",", Array.FindAll(all, o => Events(o).Contains("UpAsButton")).Select(o => o.name));
            };
            try
            {
                // Closest takes the nearer hit of either kind. Collider2D takes the circle even
                // behind the box, and Collider3D takes box2 even behind the polygon.
                InputMT.raycastPreference = InputMT.RaycastPreference.Closest;
                Assert.Equal("Box", clicked(0));
                Assert.Equal("Poly", clicked(3));
                InputMT.raycastPreference = InputMT.RaycastPreference.Collider2D;
                Assert.Equal("Circle", clicked(0));
                InputMT.raycastPreference = InputMT.RaycastPreference.Collider3D;
                Assert.Equal("Box2", clicked(3));
            }
            finally { InputMT.raycastPreference = InputMT.RaycastPreference.Closest; }
        }

        /// <summary>
        /// Records OnStart and OnFinish in the order they fire.
        /// </summary>
        static List<string> Watch(ButtonAnim anim)
        {
            var log = new List<string>();
            anim.OnStart.AddListener(() => log.Add("start"));
            anim.OnFinish.AddListener(() => log.Add("finish"));
            return log;
        }

        [Fact]
        public void ButtonAnim_PressScales_ReleasePlaysCurveAndLocksWidgets()
        {
            Scene();
            var b = Thing("B", 0);
            b.AddComponent<BoxCollider>();
            var anim = b.AddComponent<ButtonAnim>();
            var log = Watch(anim);
            // With Target set, both the press scaling and the release curve apply to T instead of
            // the button.
            var t = anim.Target = new GameObject("T");

            // The press scales T to 1.2 in x and y with z unchanged. The release starts the curve
            // and fires OnStart.
            Mouse(0, true);
            Assert.Equal(new Vector3(1.2f, 1.2f, 1f), t.transform.localScale);
            Mouse(0, false);
            Assert.Equal("start", string.Join(",", log));
            Frames.Steps(11); // 0.2 s: the curve's dip to 0.85
            Assert.InRange(t.transform.localScale.x, 0.84f, 0.9f);
            // lockWidgets stays true while the curve plays and is cleared when it finishes, with T
            // back at scale 1.
            Assert.True(AppState.Instance.lockWidgets);
            Frames.Steps(20);
            Assert.Equal("start,finish", string.Join(",", log));
            Assert.False(AppState.Instance.lockWidgets);
            Assert.Equal(Vector3.one, t.transform.localScale);

            // The next tap animates the Target again, not the button.
            Click(0);
            Frames.Steps(11);
            Assert.InRange(t.transform.localScale.x, 0.84f, 0.9f);
            Assert.Equal(Vector3.one, b.transform.localScale);
        }

        [Fact]
        public void ButtonAnim_ExitBeforeRelease_LockAll_PressedWidget_Block()
        {
            Scene();
            var b = Thing("B", 0);
            b.AddComponent<BoxCollider>();
            // B has only a ButtonAnim, while W also has a ButtonWidget that handles W's press
            // instead.
            var log = Watch(b.AddComponent<ButtonAnim>());
            var w = Thing("W", 3);
            w.AddComponent<BoxCollider>();
            w.AddComponent<ButtonWidget>();
            var wlog = Watch(w.AddComponent<ButtonAnim>());

            // Moved off (scale back) and back on before release: no animation.
            Mouse(0, true);
            // Moving off B while held scales it back to 1. Returning and releasing on B then plays
            // nothing, as the empty log shows later.
            Mouse(-3, true);
            Assert.Equal(Vector3.one, b.transform.localScale);
            Mouse(0, true);
            Mouse(0, false);
            // With LOCK_ALL_BUTTONS set a press does not scale B. The flag is cleared in finally
            // so later tests are unaffected.
            ButtonAnim.LOCK_ALL_BUTTONS = true;
            try
            {
                Mouse(0, true);
                Assert.Equal(Vector3.one, b.transform.localScale);
                Mouse(0, false);
            }
            finally { ButtonAnim.LOCK_ALL_BUTTONS = false; }
            // The widget on W took W's press first, so W's ButtonAnim does nothing.
            Mouse(3, true);
            Assert.Equal(Vector3.one, w.transform.localScale);
            Mouse(3, false);
            // One more frame lets any late OnStart appear, yet both logs stay empty.
            Frames.Step();
            Assert.Empty(log);
            Assert.Empty(wlog);

            // A curve of fewer than two keys plays nothing and locks nothing.
            var anim = b.GetComponent<ButtonAnim>();
            var curve = anim.Curve;
            // A one-key curve: a click with it sets no lock. The saved curve is restored
            // afterwards.
            anim.Curve = new AnimationCurve(new Keyframe(0f, 1f));
            Click(0);
            Assert.False(AppState.Instance.lockWidgets);

            // Nothing else kept B from playing.
            anim.Curve = curve;
            // With the original curve a click plays start then finish, and 30 frames cover the
            // whole curve.
            Click(0);
            Frames.Steps(30);
            Assert.Equal("start,finish", string.Join(",", log));
        }

        [Fact]
        public void Hooks_FromInputMT_EnabledOnly()
        {
            Scene();
            var b = Thing("B", 0);
            b.AddComponent<BoxCollider>();
            var hint = new GameObject("Hint");
            // On press, ActiveGameObjects switches the hint off. The hint is then turned back on
            // by hand, and it stays on after release because only onMouseDown is set.
            var act = b.AddComponent<ActiveGameObjects>();
            act.GObjects = new[] { hint };
            act.onMouseDown = true;
            var target = Thing("Target", 9);
            // Sends "Pressed" to the target's FSM on mouse up only, so nothing arrives on the
            // press frame.
            var send = b.AddComponent<SendFsmEvent>();
            send.GO = target;
            send.EventName = "Pressed";
            send.onMouseUp = true;
            var todo = b.AddComponent<ToDo>();
            // Only UpAsButton is forwarded, and it starts the 1-second Tap clip through
            // PlayAnimation. The Down listener never runs because onMouseDown is off.
            todo.onMouseUpAsButton = true;
            var log = new List<string>();
            todo._onMouseDown.AddListener(() => log.Add("down"));
            var animation = b.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { length = 1f }, "Tap");
            var play = b.AddComponent<PlayAnimation>();
            todo._onMouseUpAsButton.AddListener(() => play.Play_Animation("Tap"));

            Mouse(0, true);
            Assert.False(hint.activeSelf);
            Assert.Empty(target.GetComponent<PlayMakerFSM>().ReceivedEvents);
            hint.SetActive(true);
            Mouse(0, false);
            Assert.True(hint.activeSelf);
            Assert.Equal(new[] { "Pressed" }, target.GetComponent<PlayMakerFSM>().ReceivedEvents);
            Assert.True(animation.IsPlaying("Tap"));
            Assert.Empty(log);
        }

        [Fact]
        public void Hooks_FromEngine_SendEvents_Edition_SliderIcon()
        {
            var log = new List<string>();
            var panel = new GameObject("Panel");
            panel.SetActive(false);
            // SendEvents fires from the engine's own calls: onEnable on activation, onStart on the
            // next frame, onDisable on deactivation.
            var se = panel.AddComponent<SendEvents>();
            se.onEnable.AddListener(() => log.Add("enable"));
            se.onStart.AddListener(() => log.Add("start"));
            se.onDisable.AddListener(() => log.Add("disable"));
            panel.SetActive(true);
            Frames.Step();
            panel.SetActive(false);
            Assert.Equal("enable,start,disable", string.Join(",", log));

            // The edition comes from the settings: the file's Full, then a Lite asset.
            Action edition = () =>
            {
                log.Clear();
                var fl = new GameObject("FL").AddComponent<ToDoIfFullLite>();
                fl.ifFull.AddListener(() => log.Add("full"));
                fl.ifLite.AddListener(() => log.Add("lite"));
                Frames.Step();
            };
            try
            {
                DropSettings();
                edition();
                Assert.Equal(new[] { "full" }, log);
                // A Lite asset registered at the settings resource path is what Instance loads
                // once the cache is dropped.
                var lite = ScriptableObject.CreateInstance<AppSettings>();
                lite.appInfo.ActiveAppType = MageAppType.Lite;
                Resources.Register("Settings/AppSettings", lite);
                DropSettings();
                edition();
                Assert.Equal(new[] { "lite" }, log);
            }
            finally { DropSettings(); }

            // The slider's icon: off at 0, on above, each through SetScale on its own object.
            var icon = new GameObject("Icon");
            // z is 3 so the checks can show that only x and y change.
            icon.transform.localScale = new Vector3(1, 1, 3);
            var scale = icon.AddComponent<SetScale>();
            var slider = new GameObject("Slider").AddComponent<Slider>();
            var sw = icon.AddComponent<SoundSliderIconOn>();
            sw._Slider = slider;
            // Off scales x and y to 0 and On sets them to (1, 2). The first frame, with the slider
            // at its starting value of 0, gives Off, and 0.5 gives On.
            sw._Off.AddListener(() => scale.setScaleXY(0f));
            sw._On.AddListener(() => scale.setScale(new Vector2(1f, 2f)));
            Frames.Step();
            Assert.Equal(new Vector3(0, 0, 3), icon.transform.localScale);
            slider.value = 0.5f;
            Frames.Step();
            Assert.Equal(new Vector3(1, 2, 3), icon.transform.localScale);
        }
    }
}
