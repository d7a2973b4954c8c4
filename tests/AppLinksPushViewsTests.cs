/*
 * Drives the app-link, push, cross-promotion and back-key components through stepped frames,
 * simulated taps and key presses, then checks what they open, broadcast and show. AddApps writes
 * three app domains into the shared AppSettings singleton and returns an undo, which each test
 * that calls it runs in finally so later tests see the settings as they were. LinkButton and View
 * build scene objects by hand. Tap and Escape each turn a press and a release into two frame
 * steps. Results are read back from SysUtilsProxy.OpenedApps, Application.OpenedUrls, Messenger
 * listeners, AudioSource.OneShots and Debug.Errors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

namespace Game.Tests
{
    // App links, push messages, cross-promotion blockers, back key.
    public class AppLinksPushViewsTests : EngineTest
    {
        /// <summary>
        /// Broadcast with an app key and its new installed flag when a refresh finds a changed
        /// state; the refresh test collects these pairs.
        /// </summary>
        const string ChangeEvt = "mg_adChangeStateAppLink";
        static string Store(string id) { return "market://details?id=" + id; }

        /// <summary>
        /// Builds one domain whose AppLinks map an edition type to an app id; entries are set by
        /// index, so a repeated type in the arguments overwrites the earlier one.
        /// </summary>
        static AppSettings.AppDomainSettings Domain(params (MageAppType type, string id)[] links)
        {
            var d = new AppSettings.AppDomainSettings { AppLinks = new Dictionary<MageAppType, AppSettings.AppLinkSettings>() };
            foreach (var l in links) d.AppLinks[l.type] = new AppSettings.AppLinkSettings { appId = l.id };
            return d;
        }

        // Adds a Single app, a Full/Lite pair and a Lite-only app to the cached settings; returns the undo.
        static System.Action AddApps()
        {
            var s = AppSettings.Instance;
            // Saved because tests switch the active edition to Lite and the undo must put it back.
            var type = s.appInfo.ActiveAppType;
            // Saved because the refresh test turns resume refreshing off.
            var resume = s.refreshAppLinksInResume;
            // Written straight into the shared settings, so every caller must run the returned
            // undo or later tests still see these keys.
            s.ActiveAppDomain["single"] = Domain((MageAppType.Single, "com.t.single"));
            s.ActiveAppDomain["pair"] = Domain((MageAppType.Full, "com.t.full"), (MageAppType.Lite, "com.t.lite"));
            s.ActiveAppDomain["lite"] = Domain((MageAppType.Lite, "com.t.only"));
            return () =>
            {
                // Only the three added keys are removed; other domains in the settings are left as
                // they were.
                foreach (var k in new[] { "single", "pair", "lite" }) s.ActiveAppDomain.Remove(k);
                s.appInfo.ActiveAppType = type;
                s.refreshAppLinksInResume = resume;
            };
        }

        static OpenAppLinkButton LinkButton(string key, float x)
        {
            // Placed at (x, 0) so that Tap(x) lands on this object's BoxCollider.
            var go = new GameObject("btn_" + key);
            go.transform.position = new Vector3(x, 0, 0);
            go.AddComponent<BoxCollider>();
            // The local and store children are the two views the button switches between: local
            // shows when the app counts as installed, store otherwise, as the tests check through
            // activeSelf.
            var local = new GameObject("local"); local.transform.parent = go.transform;
            var store = new GameObject("store"); store.transform.parent = go.transform;
            var b = go.AddComponent<OpenAppLinkButton>();
            b.appKey = key; b.localAppLink = local; b.storeAppLink = store;
            return b;
        }

        // Mouse click on the world point (x, 0) seen by MainCamera(5) at 1024x768.
        static void Tap(float x)
        {
            // The screen centre is (512, 384); a half-height of 5 units over 384 pixels gives 76.8
            // pixels per unit, so Tap(3) presses at pixel x 742.4.
            var p = new Vector3(512 + x * 76.8f, 384, 0);
            // Press and release fall in separate frames so the input code sees a down and then an
            // up, which makes one click.
            Input.SetMouse(p, true); Frames.Step();
            Input.SetMouse(p, false); Frames.Step();
        }

        static void Escape()
        {
            // Key down and key up in separate frames make one back-key press.
            Input.SetKey(KeyCode.Escape, true); Frames.Step();
            Input.SetKey(KeyCode.Escape, false); Frames.Step();
        }

        [Fact]
        public void AppLinkButton_ShowsStateAndTapOpensAppOrStoreThroughParentalGate()
        {
            // The undo runs in finally, so a failed assert still restores the settings.
            var undo = AddApps();
            try
            {
                // Only the Lite scheme of the pair is installed, yet the pair button shows its
                // local link; the single app, not installed, shows its store link.
                SysUtilsProxy.Install("com.t.lite://");
                MainCamera();
                new GameObject("InputMT").AddComponent<InputMT>();
                var pair = LinkButton("pair", 0);
                var single = LinkButton("single", 3);
                // The states are checked after a frame step, once the buttons have run.
                Frames.Step();
                Assert.True(pair.localAppLink.activeSelf && !pair.storeAppLink.activeSelf);
                Assert.True(!single.localAppLink.activeSelf && single.storeAppLink.activeSelf);

                Tap(0);
                // An installed app opens by its scheme through SysUtilsProxy, with no parental
                // gate.
                Assert.Equal(new[] { "com.t.lite://" }, SysUtilsProxy.OpenedApps);

                // Full edition, app not installed: with no gate view to show, an error and nothing opens.
                var state = AppState.Instance;
                Tap(3);
                Assert.Equal((MageAppUIViewMode.None, 1), (state.UIViewMode, Debug.Errors.Count));

                // The gate view as the scene asset holds it: a right and a wrong answer button.
                var gate = new GameObject(ParentalGateService.uriPrefab);
                // The right answer sits at x 5.5 and the wrong one at -5.5, away from the buttons
                // at 0 and 3, so a tap on an answer hits only that answer.
                foreach (var (x, right) in new[] { (5.5f, true), (-5.5f, false) })
                {
                    var answer = new GameObject("answer");
                    answer.transform.parent = gate.transform;
                    answer.transform.position = new Vector3(x, 0, 0);
                    answer.AddComponent<BoxCollider>();
                    answer.AddComponent<ParentalGateAnswer>().isRight = right;
                }
                // Registered only now, so the earlier tap at x 3 had no gate view to load.
                Resources.Register(ParentalGateService.uriPrefab, gate);

                // A wrong answer closes the gate; the store opens only once it is passed.
                Tap(3);
                // The gate opens and sets the view mode; the store URL waits for an answer.
                Assert.Equal(MageAppUIViewMode.ParentalGateView, state.UIViewMode);
                Tap(-5.5f);
                // The clone name is what instantiating the prefab yields, so Find returning null
                // shows the gate object was removed.
                Assert.Equal((MageAppUIViewMode.None, null), (state.UIViewMode, GameObject.Find("parentalGateUIView_P(Clone)")));
                Tap(3);
                // The gate reopened by this tap has not been answered, so no URL has opened yet.
                Assert.Empty(Application.OpenedUrls);
                Tap(5.5f);
                // Exactly one URL opens after the right answer, the single app's store page, and
                // the gate is removed again.
                Assert.Equal(new[] { Store("com.t.single") }, Application.OpenedUrls);
                Assert.Equal((MageAppUIViewMode.None, null), (state.UIViewMode, GameObject.Find("parentalGateUIView_P(Clone)")));

                // Locked widgets block the tap unless the button ignores the lock.
                state.lockWidgets = true;
                Tap(0);
                // With widgets locked, the tap on the pair button opens nothing, so the list still
                // has one entry.
                Assert.Single(SysUtilsProxy.OpenedApps);
                pair.ignoreLockWidget = true;
                Tap(0);
                // With ignoreLockWidget set, the same tap opens the Lite scheme a second time.
                Assert.Equal(2, SysUtilsProxy.OpenedApps.Count);

                // Lite edition: no gate, the store page opens at once.
                state.lockWidgets = false;
                AppSettings.Instance.appInfo.ActiveAppType = MageAppType.Lite;
                LinkButton("lite", -3);
                // A frame step lets the new button start before it is tapped.
                Frames.Step();
                Tap(-3);
                Assert.Equal(Store("com.t.only"), Application.OpenedUrls.Last());
            }
            finally { undo(); }
        }

        [Fact]
        public void AppDomainController_AnswersPerKey_OpensFullBeforeLite_StorePageByEdition()
        {
            var undo = AddApps();
            try
            {
                // Called directly, without buttons; results are read from SysUtilsProxy.OpenedApps
                // and Application.OpenedUrls.
                var c = AppDomainController.Instance;
                // With nothing installed every key answers false, and so does the unknown key
                // nope.
                Assert.False(c.AppIsInstalled("single") || c.AppIsInstalled("pair") || c.AppIsInstalled("lite") || c.AppIsInstalled("nope"));
                SysUtilsProxy.Install("com.t.only://");
                // The Lite-only key answers false on the one-argument call even with its scheme
                // installed, and true when the second argument is true.
                Assert.False(c.AppIsInstalled("lite"));
                Assert.True(c.AppIsInstalled("lite", true));
                SysUtilsProxy.Install("com.t.single://");
                Assert.True(c.AppIsInstalled("single", true));
                // The pair answers false while neither com.t.full nor com.t.lite is installed,
                // even with the second argument true.
                Assert.False(c.AppIsInstalled("pair", true));

                SysUtilsProxy.Install("com.t.full://");
                SysUtilsProxy.Install("com.t.lite://");
                // With both editions of the pair installed, the Full scheme is the one opened, as
                // the first entry in OpenedApps shows.
                Assert.True(c.GoAppLink("pair"));
                Assert.True(c.GoAppLink("single"));
                // The lite key returns false although its installed app is still opened:
                // com.t.only appears third in OpenedApps.
                Assert.False(c.GoAppLink("lite"));
                Assert.Equal(new[] { "com.t.full://", "com.t.single://", "com.t.only://" }, SysUtilsProxy.OpenedApps);
                Assert.True(c.AppIsInstalled("pair"));

                SysUtilsProxy.Uninstall("com.t.full://");
                c.GoAppLink("pair");
                // With Full removed, the pair falls back to its Lite scheme.
                Assert.Equal("com.t.lite://", SysUtilsProxy.OpenedApps.Last());

                // Nothing installed: the Full edition sends to the Full page, Lite to the Lite page.
                foreach (var id in new[] { "com.t.lite", "com.t.only", "com.t.single" }) SysUtilsProxy.Uninstall(id + "://");
                // With nothing installed and the Full edition active, the pair returns true and
                // opens the Full store page.
                Assert.True(c.GoAppLink("pair"));
                Assert.False(c.AppIsInstalled("pair"));
                AppSettings.Instance.appInfo.ActiveAppType = MageAppType.Lite;
                // The Lite edition sends the pair to the Lite store page instead.
                c.GoAppLink("pair");
                Assert.True(c.GoAppLink("single"));
                Assert.False(c.GoAppLink("lite"));
                // An unknown key and a null key both return false and open nothing, so the URL
                // list holds four pages.
                Assert.False(c.GoAppLink("nope") || c.GoAppLink(null));
                Assert.Equal(new[] { Store("com.t.full"), Store("com.t.lite"), Store("com.t.single"), Store("com.t.only") }, Application.OpenedUrls);
                // No app has opened since the uninstalls, so the list still holds the four opens
                // from above: full, single, only and lite.
                Assert.Equal(4, SysUtilsProxy.OpenedApps.Count);
            }
            finally { undo(); }
        }

        [Fact]
        public void AppLinks_RefreshAfterSevenSecondsAndOnResume_BroadcastOnlyChangedKeys()
        {
            var undo = AddApps();
            try
            {
                var got = new List<(string, bool)>();
                // Every broadcast of the change event is recorded as its key and installed flag.
                Messenger.AddListener<string, bool>(ChangeEvt, (k, v) => got.Add((k, v)));
                var pair = LinkButton("pair", 0);
                Frames.Step();
                // With nothing installed, the pair starts on its store link.
                Assert.True(pair.storeAppLink.activeSelf);

                SysUtilsProxy.Install("com.t.lite://");
                // Sixty steps of 0.1 s are six seconds after the install, and no refresh has sent
                // anything yet.
                Frames.Steps(60, 0.1f);
                Assert.Empty(got);
                Frames.Steps(20, 0.1f);
                // By eight seconds one refresh has run; only pair changed, so single and lite send
                // nothing.
                Assert.Equal(new[] { ("pair", true) }, got);
                Assert.True(pair.localAppLink.activeSelf && !pair.storeAppLink.activeSelf);

                // Resume refreshes 3 s later; pausing does not.
                var c = AppDomainController.Instance;
                SysUtilsProxy.Install("com.t.only://");
                // Pausing with com.t.only now installed sends nothing over the next four seconds.
                c.SendMessage("OnApplicationPause", true);
                Frames.Steps(40, 0.1f);
                Assert.Single(got);
                c.SendMessage("OnApplicationPause", false);
                // After resuming nothing arrives for 2.5 s; by 3.5 s the lite key's change arrives
                // as the second entry.
                Frames.Steps(25, 0.1f);
                Assert.Single(got);
                Frames.Steps(10, 0.1f);
                Assert.Equal(("lite", true), got.Last());
                Assert.Equal(2, got.Count);

                // Refresh on resume switched off in the settings.
                AppDomainController.Release();
                Frames.Step();
                AppSettings.Instance.refreshAppLinksInResume = false;
                c = AppDomainController.Instance;
                Frames.Step();
                SysUtilsProxy.Uninstall("com.t.only://");
                // Although com.t.only was uninstalled, resuming with the flag off sends no change
                // within four seconds.
                c.SendMessage("OnApplicationPause", false);
                Frames.Steps(40, 0.1f);
                Assert.Equal(2, got.Count);
            }
            finally { undo(); }
        }

        [Fact]
        public void PushController_ForwardsPushesWhenEnabled_ReleasesItselfWhenDisabled()
        {
            var pns = AppSettings.Instance.PNS;
            // The four PNS settings are saved as a tuple and restored in finally.
            var saved = (pns.enabled, pns.appId, pns.googleProjectNumber, pns.inAppAlertNotification);
            try
            {
                pns.enabled = true; pns.appId = "t8-app"; pns.googleProjectNumber = "42"; pns.inAppAlertNotification = true;
                var got = new List<(string, Dictionary<string, object>, bool)>();
                Messenger.AddListener<string, Dictionary<string, object>, bool>(AppState.EventTypes.pnsNotification, (m, d, a) => got.Add((m, d, a)));
                var c = AppPushController.Instance;
                Frames.Step();
                // After one frame the push service holds the app id, project number and in-app
                // alert flag from the settings.
                Assert.Equal(("t8-app", "42", true), (OneSignal.AppId, OneSignal.GoogleProjectNumber, OneSignal.InAppAlert));

                var data = new Dictionary<string, object> { { "page", 5 } };
                OneSignal.DeliverPush("hello", data, true);
                // A delivered push reaches the pnsNotification listeners with its message, data
                // and active flag unchanged.
                Assert.Equal(new[] { ("hello", data, true) }, got);
                var ev = Analytics.Events.Last();
                // Each handled push is also logged as a PushHandle analytics event carrying the
                // message and the active flag.
                Assert.Equal(("PushHandle", "hello", (object)true), (ev.name, ev.data["message"], ev.data["isActive"]));
                // Eight seconds on, an enabled controller is still alive; Unity's overloaded
                // equality makes a destroyed component compare equal to null.
                Frames.Steps(80, 0.1f);
                Assert.True(c != null);

                // Disabled: the controller shuts down after 7 s.
                AppPushController.Release();
                // A frame lets the release finish before a new instance reads the disabled
                // settings.
                Frames.Step();
                pns.enabled = false;
                c = AppPushController.Instance;
                Frames.Steps(65, 0.1f);
                // At 6.5 s the disabled controller is still present; by 7.5 s it has destroyed
                // itself.
                Assert.True(c != null);
                Frames.Steps(10, 0.1f);
                Assert.True(c == null);
            }
            finally { (pns.enabled, pns.appId, pns.googleProjectNumber, pns.inAppAlertNotification) = saved; }
        }

        [Fact]
        public void CPBanner_BroadcastsStampActions_BlockScreenFollowsViewEvents()
        {
            var got = new List<bool>();
            // The listener fails the test on any action other than Show and records the true or
            // false value.
            Messenger.AddListener<CPStampAction, bool>(AppState.EventTypes.cpStampAction, (a, v) => { Assert.Equal(CPStampAction.Show, a); got.Add(v); });
            var banner = new GameObject("banner").AddComponent<ShowCPAppBanner>();
            Frames.Step();
            // Each call broadcasts once; none is echoed by the next physics steps.
            banner.SendMessage("Show"); Frames.Steps(2);
            banner.SendMessage("Hide"); Frames.Steps(2);
            banner.SendMessage("ShowBaner", true); Frames.Steps(2);
            banner.SendMessage("HideBaner"); Frames.Steps(2);
            Assert.Equal(new[] { true, false, true, false }, got);
            // Setting the show field directly, without a message, yields one more true within
            // three frames.
            banner.show = true;
            Frames.Steps(3);
            Assert.Equal(new[] { true, false, true, false, true }, got);

            var go1 = new GameObject("b1"); var go2 = new GameObject("b2");
            // Both blocker objects start hidden so each broadcast's effect can be seen.
            go1.SetActive(false); go2.SetActive(false);
            var block = new GameObject("block").AddComponent<BlockScreen>();
            block.GO1 = go1; block.GO2 = go2;
            System.Func<bool> shown = () => go1.activeSelf && go2.activeSelf;
            System.Func<bool> hidden = () => !go1.activeSelf && !go2.activeSelf;
            // Before a view is created the blockers show, and a cancel hides them.
            Messenger.Broadcast(AppState.EventTypes.cpBeforeCreateUIView);
            Assert.True(shown());
            Messenger.Broadcast(AppState.EventTypes.cpCancelCreateUIView);
            Assert.True(hidden());
            // cpShowUIView shows or hides them by its bool, and closing the view hides them even
            // after a true.
            Messenger.Broadcast(AppState.EventTypes.cpShowUIView, true);
            Assert.True(shown());
            Messenger.Broadcast(AppState.EventTypes.cpShowUIView, false);
            Assert.True(hidden());
            Messenger.Broadcast(AppState.EventTypes.cpShowUIView, true);
            Messenger.Broadcast(AppState.EventTypes.cpAfterCloseUIView);
            Assert.True(hidden());

            Object.Destroy(block.gameObject);
            Frames.Step();
            // After the BlockScreen is destroyed, only the cpStampAction key is left in the event
            // table.
            Assert.Equal(new[] { AppState.EventTypes.cpStampAction }, Messenger.eventTable.Keys);
        }

        // A view object named as a scene instance would be, with a close button child.
        static GameObject View<TClose>(string name) where TClose : ButtonWidget
        {
            // The object's name is what GameObject.Find looks up, and TClose picks which close
            // component the child carries.
            var v = new GameObject(name);
            var b = new GameObject("close"); b.transform.parent = v.transform;
            b.AddComponent<TClose>();
            return v;
        }

        [Fact]
        public void BackKey_ClosesOpenView_ElseOpensExitView()
        {
            // countTouchInProcess is static and shared across tests; it is zeroed so a touch still
            // counted from elsewhere cannot hold the back key.
            ButtonWidget.countTouchInProcess = 0;
            var cam = MainCamera();
            // Click sounds are counted through this source's OneShots.
            var audio = cam.gameObject.AddComponent<AudioSource>();
            new GameObject("InputMT").AddComponent<InputMT>();
            // The exit view object itself serves as the prefab, so opening it makes an
            // ExitUIView_P(Clone).
            var exit = View<CloseUIView>("ExitUIView_P");
            Resources.Register("ExitUIView_P", exit);
            Resources.Register(ParentalGateService.uriPrefab, View<CloseUIView>(ParentalGateService.uriPrefab));
            var go = new GameObject("recognizer");
            var open = go.AddComponent<OpenUIView>();
            // OpenUIView names the exit prefab and sets HelpView as the mode the view opens with.
            open.uriPrefab = "ExitUIView_P"; open.mode = MageAppUIViewMode.HelpView;
            var rec = go.AddComponent<UIViewRecognizer>();
            var panel = new GameObject("panel"); var menu = new GameObject("menu");
            menu.SetActive(false);
            // CanOpenExit lets the back key open the exit view when no view is open.
            rec.CloseWhenPressEsc = new[] { panel }; rec.OpenWhenPressEsc = new[] { menu }; rec.CanOpenExit = true;
            var state = AppState.Instance;
            Frames.Step();

            // No view: the exit view opens, the first CloseWhenPressEsc hides and nothing more.
            Escape();
            Assert.NotNull(GameObject.Find("ExitUIView_P(Clone)"));
            Assert.Equal(MageAppUIViewMode.HelpView, state.UIViewMode);
            Assert.True(!panel.activeSelf && !menu.activeSelf);
            // One click sound plays as the exit view opens.
            Assert.Single(audio.OneShots);

            // The open view closes through its CloseUIView, with a click.
            Escape();
            Assert.Null(GameObject.Find("ExitUIView_P(Clone)"));
            Assert.Equal(MageAppUIViewMode.None, state.UIViewMode);
            // Closing through CloseUIView plays a second click.
            Assert.Equal(2, audio.OneShots.Count);

            // Nothing left to close: OpenWhenPressEsc shows.
            Escape();
            Assert.True(menu.activeSelf);
            Escape();

            // The parental gate closes and drops its callback.
            var passed = false;
            // The gate is opened through the service with a callback that records a pass.
            state.parentalGateSvc.CreateUIView(p => passed = true);
            Escape();
            Assert.Null(GameObject.Find("parentalGateUIView_P(Clone)"));
            // Calling Passed after Escape closed the gate does not run the callback.
            state.parentalGateSvc.Passed();
            Assert.False(passed);

            // Settings and buy-full views close by their names.
            foreach (var (name, mode) in new[] { ("SettingsUIView_P(Clone)", MageAppUIViewMode.SettingsView), ("GetFullUIView_P(Clone)", MageAppUIViewMode.BuyFullVersionView) })
            {
                // An object with the clone name stands for the open view, and the mode is set by
                // hand to match.
                View<CloseUIView>(name);
                state.UIViewMode = mode;
                Escape();
                Assert.Null(GameObject.Find(name));
                Assert.Equal(MageAppUIViewMode.None, state.UIViewMode);
            }

            // The cross-promotion view wins over another mode and closes through CPUIViewClose.
            var blocker = new GameObject("blocker");
            var block = new GameObject("block").AddComponent<BlockScreen>();
            block.GO1 = blocker; block.GO2 = blocker;
            View<CPUIViewClose>("CPUIViewControl_P");
            View<CloseUIView>("SettingsUIView_P(Clone)");
            // Both mode flags are set; one Escape closes only the cross-promotion view and leaves
            // the settings view open.
            state.UIViewMode = MageAppUIViewMode.CrossPromotionView | MageAppUIViewMode.SettingsView;
            Escape();
            Assert.Null(GameObject.Find("CPUIViewControl_P"));
            Assert.NotNull(GameObject.Find("SettingsUIView_P(Clone)"));
            Assert.Equal(MageAppUIViewMode.SettingsView, state.UIViewMode);
            // Closing the cross-promotion view also hides the BlockScreen's objects.
            Assert.False(blocker.activeSelf);

            // A widget held down holds the back key.
            var held = new GameObject("held");
            held.AddComponent<BoxCollider>();
            held.AddComponent<ButtonWidget>();
            // The screen centre hits the held widget at the world origin.
            var centre = new Vector3(512, 384, 0);
            Input.SetMouse(centre, true); Frames.Step();
            // While the widget is held down, Escape leaves the settings view open.
            Escape();
            Assert.NotNull(GameObject.Find("SettingsUIView_P(Clone)"));
            Input.SetMouse(centre, false); Frames.Step();
            Escape();
            // After the release, the same Escape closes it.
            Assert.Null(GameObject.Find("SettingsUIView_P(Clone)"));
        }
    }
}
