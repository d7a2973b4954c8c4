/*
 * Emulates the mouse on top of multi-touch input and delivers mouse-style messages through its own
 * raycasts. Refresh runs at most once per frame, as counted by an end-of-frame coroutine, and is
 * reached from Update, from FixedUpdate and from most public getters, which call the instance's
 * Update first. When touch is unavailable or trackingMode is Unity, it copies Unity's mouse state.
 * Otherwise it follows one finger, maps it to button 0 and releases buttons 1 and 2. Each refresh
 * then raycasts from the emulated position and sends enter, exit, over, down, drag and up
 * messages, also forwarded as PlayMaker events, to the object hit and the object being dragged.
 */
using UnityEngine;
using System.Collections;
using Beldero.Utils;

namespace UnityEngine
{
    [MonoBehaviourSingletonAttribute(true,true,true)]
    public class InputMT : MonoBehaviourSingleton<InputMT>
    {
        public enum TrackingMode
        {
            Unity,
            Any,
            First,
            Last
        }
        public enum SwitchingCondition
        {
            Always,
            NotWhileDrag,
            OnCollider
        }
        public enum RaycastPreference
        {
            Closest,
            Collider2D,
            Collider3D
        }

        /// <summary>
        /// Start sets trackingMode to Last and switchingCondition to OnCollider; raycastPreference
        /// is not set there, so it starts at Closest, the first value.
        /// </summary>
        public static TrackingMode trackingMode { get; set; }
        public static SwitchingCondition switchingCondition { get; set; }
        public static RaycastPreference raycastPreference { get; set; }

        /// <summary>
        /// Frame number of the last refresh; Refresh compares it with frame_count so that repeat
        /// calls within one frame return early.
        /// </summary>
        static int last_frame = -1;
        /// <summary>
        /// Advanced by EndFrameCoroutine after each frame is rendered.
        /// </summary>
        static int frame_count;

        static bool tracking;
        /// <summary>
        /// fingerId of the followed touch, or -1 while no finger is tracked.
        /// </summary>
        static int tracking_id = -1;
        /// <summary>
        /// Last state seen for the tracked finger; GetTouch returns it.
        /// </summary>
        static Touch _currTouch;

        /// <summary>
        /// Object under the pointer on the previous refresh, used to detect enter and exit.
        /// </summary>
        static GameObject prev_hit_obj;
        /// <summary>
        /// Object that received the down message; it gets drag and up messages until the buttons
        /// are released.
        /// </summary>
        static GameObject drag_obj;

        struct ButtonState
        {
            public bool held;
            public bool down;
            public bool up;
            public void Read(int button)
            {
                held = Input.GetMouseButton(button);
                down = Input.GetMouseButtonDown(button);
                up = Input.GetMouseButtonUp(button);
            }
            /// <summary>
            /// down is true only on the call where the button goes from released to held; repeated
            /// presses leave it false.
            /// </summary>
            public void Press()
            {
                up = false;
                down = !held;
                held = true;
            }
            /// <summary>
            /// up is true only if the button was held before this call, so one release is reported
            /// once.
            /// </summary>
            public void Unpress()
            {
                up = held;
                down = false;
                held = false;
            }
        }

        static Vector3 _mousePosition;
        static ButtonState _mouseButton0;
        static ButtonState _mouseButton1;
        static ButtonState _mouseButton2;
        /// <summary>
        /// Held-button counts for this refresh and the previous one; the previous count gates the
        /// combined down check.
        /// </summary>
        static int _count_held_buttons;
        static int _prev_count_held_buttons;

        void Start()
        {
            StartCoroutine(EndFrameCoroutine());
            InputMT.trackingMode = TrackingMode.Last;
            InputMT.switchingCondition = SwitchingCondition.OnCollider;
        }

        void FixedUpdate()
        {
            // Only the singleton instance refreshes. Both Update and FixedUpdate call Refresh, and
            // the frame guard turns any second call within a frame into a no-op.
            if (this == InputMT.Instance)
            {
                Refresh();
            }
        }

        void Update()
        {
            if (this == InputMT.Instance)
            {
                Refresh();
            }
        }


        /// <summary>
        /// Runs for the life of the component. Because of WaitForEndOfFrame, frame_count changes
        /// after rendering, so the next Update or FixedUpdate starts a new refresh.
        /// </summary>
        IEnumerator EndFrameCoroutine()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                frame_count++;
            }
        }

        static void Refresh()
        {
            int frame = frame_count;
            if (frame == last_frame)
            {
                return;
            }

            last_frame = frame;

            // Touch emulation is skipped when the device lacks multi-touch or the mode asks for
            // Unity's own mouse input.
            bool catch_unity = !(Input.touchSupported && Input.multiTouchEnabled);
            catch_unity |= trackingMode == TrackingMode.Unity;

            // Set when tracking switches to a new finger during this refresh; it suppresses the
            // press and the up-as-button message for this frame.
            bool began = false;

            if (catch_unity)
            {
                _mousePosition = Input.mousePosition;
                _mouseButton0.Read(0);
                _mouseButton1.Read(1);
                _mouseButton2.Read(2);
                tracking = false;
                tracking_id = -1;
            }
            else
            {

                // With no touches, tracking is cleared, which leads to an unpress below.
                if (Input.touchCount == 0)
                {
                    tracking = false;
                    tracking_id = -1;
                }
                else if (!tracking)
                {
                    // Choosing a finger when none is followed: began_touch_object ends up as the
                    // last touch that began this frame, and finger_touch as the first touch that
                    // is already moving or stationary.
                    bool finger = false;
                    bool began_touch = false;
                    Touch finger_touch = default(Touch);
                    Touch began_touch_object = default(Touch);
                    int i;
                    for (i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);
                        if (touch.phase == TouchPhase.Began)
                        {
                            began_touch = true;
                            began_touch_object = touch;
                        }
                        else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                        {
                            if (!finger)
                            {
                                finger = true;
                                finger_touch = touch;
                            }
                        }
                    }
                    // Any prefers a finger already on the screen; First and Last only start on a
                    // touch that began this frame. Example: with one finger moving and one just
                    // begun, Any mode follows the moving one.
                    if (trackingMode == TrackingMode.Any)
                    {
                        tracking = finger | began_touch;
                        if (tracking)
                        {
                            tracking_id = (finger ? finger_touch : began_touch_object).fingerId;
                        }
                    }
                    else
                    {
                        tracking = began_touch;
                        if (tracking)
                        {
                            tracking_id = began_touch_object.fingerId;
                        }
                    }
                }
                else if (trackingMode == TrackingMode.Last)
                {
                    // Last mode can hand tracking to a newer finger unless NotWhileDrag blocks it
                    // during a drag. Each touch that began this frame takes over, and with
                    // OnCollider only if it lands on an object; the last qualifying touch in the
                    // list wins.
                    if (switchingCondition != SwitchingCondition.NotWhileDrag || !drag_obj)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            Touch touch = Input.GetTouch(i);
                            if (touch.phase == TouchPhase.Began)
                            {
                                if (switchingCondition != SwitchingCondition.OnCollider || Raycast(touch.position))
                                {
                                    tracking = true;
                                    tracking_id = touch.fingerId;
                                    began = true;
                                }
                            }
                        }
                    }
                }

                // Follows the tracked finger to update the emulated position and keep button 0
                // held. On a switch frame the else branch releases the button, so the new finger
                // appears as a fresh press on the next refresh.
                if (tracking & !began)
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);
                        if (touch.fingerId == tracking_id)
                        {
                            _mousePosition = touch.position;
							_currTouch = touch;
                            // Press below still runs on the frame the finger ends, so the release
                            // is reported on the next refresh, when tracking is false.
                            if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
                            {
                                tracking = false;
                                tracking_id = -1;
                                break;
                            }
                        }
                    }
                    _mouseButton0.Press();
                }
                else
                {
                    _mouseButton0.Unpress();
                }

                // Touch input drives only button 0; the other two stay released in this mode.
                _mouseButton1.Unpress();
                _mouseButton2.Unpress();
            }


            // Counts are taken after the button states change, so _GetMouseButtonDown can compare
            // against the previous refresh.
            _prev_count_held_buttons = _count_held_buttons;
            _count_held_buttons = CountHeldButtons();

            // The mousePosition getter calls Update on the instance; the frame guard makes that
            // inner Refresh return at once.
            GameObject hit_obj = Raycast(mousePosition);
            if (prev_hit_obj != hit_obj)
            {
                TrySendMessage(prev_hit_obj, "OnMouseExitMT");
                TrySendMessage(hit_obj, "OnMouseEnterMT");
            }

            if (hit_obj)
            {
                TrySendMessage(hit_obj, "OnMouseOverMT");
                // Down fires only when nothing was held on the previous refresh, so adding a
                // second button while one is held does not start a new drag.
                if (_GetMouseButtonDown())
                {
                    drag_obj = hit_obj;
                    TrySendMessage(drag_obj, "OnMouseDownMT");
                }
            }
            else
            {
                hit_obj = null;
            }

            if (drag_obj)
            {
                // A drag ends once no button is held. The up-as-button message also needs the
                // pointer still over the dragged object and no finger switch this frame.
                if (_GetMouseButtonUp() || !_GetMouseButton())
                {
                    if (drag_obj == hit_obj & !began)
                    {
                        TrySendMessage(drag_obj, "OnMouseUpAsButtonMT");
                    }
                    TrySendMessage(drag_obj, "OnMouseUpMT");
                    drag_obj = null;
                }
                else
                {
                    TrySendMessage(drag_obj, "OnMouseDragMT");
                }
            }
            else
            {
                drag_obj = null;
            }

            // Kept for the enter and exit comparison on the next refresh.
            prev_hit_obj = hit_obj;
        }

        /// <summary>
        /// Returns the object under a screen point as seen by the chosen camera, or null. Both 3D
        /// and 2D physics are tested; when both hit, Closest takes the nearer one, Collider2D takes
        /// the 2D hit, and Collider3D keeps the 3D hit.
        /// </summary>
        static GameObject Raycast(Vector3 screen_pos)
        {
            GameObject hit_obj = null;
            Camera camera = FindCamera(screen_pos);
            if (camera)
            {
                Ray ray = camera.ScreenPointToRay(screen_pos);
                RaycastHit hit3d = new RaycastHit();
                if (Physics.Raycast(ray, out hit3d))
                {
                    hit_obj = hit3d.transform.gameObject;
                }

                RaycastHit2D hit2d = Physics2D.GetRayIntersection(ray);
                if (hit2d.transform)
                {
                    if (hit_obj == null)
                    {
                        hit_obj = hit2d.transform.gameObject;
                    }
                    else
                    {
                        switch (raycastPreference)
                        {
                            case RaycastPreference.Closest:
                                if (hit2d.distance < hit3d.distance)
                                {
                                    hit_obj = hit2d.transform.gameObject;
                                }
                                break;
                            case RaycastPreference.Collider2D:
                                hit_obj = hit2d.transform.gameObject;
                                break;
                        }
                    }
                }
            }
            return hit_obj;
        }

        /// <summary>
        /// Picks the game camera with the highest depth that is active, draws to the screen and
        /// covers the point. On equal depth the first camera found is kept, because the comparison
        /// is strict.
        /// </summary>
        static Camera FindCamera(Vector3 pos)
        {
            float prev_depth = float.NegativeInfinity;
            Camera prev_camera = null;

            Camera[] cameras = Camera.allCameras;
            foreach (Camera camera in cameras)
            {
                if (camera.cameraType != CameraType.Game) continue;
                if (!camera.isActiveAndEnabled) continue;
                if (camera.targetTexture != null) continue;
                if (!camera.pixelRect.Contains(pos)) continue;
                if (camera.depth <= prev_depth) continue;
                prev_depth = camera.depth;
                prev_camera = camera;
            }
            return prev_camera;
        }

        /// <summary>
        /// Sends msg to the object's scripts without requiring a receiver, and sends the matching
        /// event to each PlayMakerFSM on the object.
        /// </summary>
        static void TrySendMessage(GameObject obj, string msg)
        {
            if (obj == null) return;
            obj.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
            #region PlayMakerFSM
            PlayMakerFSM[] playmakers = obj.GetComponents<PlayMakerFSM>();
            if (playmakers.Length < 1)
            {
                return;
            }
            // The event name drops the first 7 and last 2 characters, so msg needs at least 9
            // characters. For example, OnMouseEnterMT becomes MouseMT/Enter and
            // OnMouseUpAsButtonMT becomes MouseMT/UpAsButton.
            string playmaker_msg = "MouseMT/" + msg.Substring(7, msg.Length - 9);
            for (int i = 0, e = playmakers.Length; i < e; i++)
            {
                PlayMakerFSM fsm = playmakers[i];
                if (fsm != null)
                {
                    fsm.SendEvent(playmaker_msg);
                }
            }
            #endregion
        }

        static int CountHeldButtons()
        {
            int count = 0;
            if (_mouseButton0.held) ++count;
            if (_mouseButton1.held) ++count;
            if (_mouseButton2.held) ++count;
            return count;
        }

        /// <summary>
        /// Calls Update first, so a caller that runs before this component in the frame still sees
        /// this frame's state. In touch mode the value is the last position of the tracked finger
        /// and stays there after release.
        /// </summary>
        public static Vector3 mousePosition
        {
            get
            {
                InputMT.Instance.Update();
                return _mousePosition;
            }
        }

        /// <summary>
        /// Button numbers outside 0 to 2 return false.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            InputMT.Instance.Update();
            switch (button)
            {
                case 0: return _mouseButton0.held;
                case 1: return _mouseButton1.held;
                case 2: return _mouseButton2.held;
            }
            return false;
        }

        /// <summary>
        /// Reads the stored state without calling Update; true if any of the three buttons is held.
        /// </summary>
        public static bool _GetMouseButton()
        {
            return _mouseButton0.held || _mouseButton1.held || _mouseButton2.held;
        }

        public static bool GetMouseButton()
        {
            InputMT.Instance.Update();
            return _GetMouseButton();
        }

        public static bool GetMouseButtonDown(int button)
        {
            InputMT.Instance.Update();
            switch (button)
            {
                case 0: return _mouseButton0.down;
                case 1: return _mouseButton1.down;
                case 2: return _mouseButton2.down;
            }
            return false;
        }

        /// <summary>
        /// True only when no button was held on the previous refresh and at least one went down
        /// now.
        /// </summary>
        public static bool _GetMouseButtonDown()
        {
            if (_prev_count_held_buttons != 0) return false;
            return _mouseButton0.down || _mouseButton1.down || _mouseButton2.down;
        }

        public static bool GetMouseButtonDown()
        {
            InputMT.Instance.Update();
            return _GetMouseButtonDown();
        }

        public static bool GetMouseButtonUp(int button)
        {
            InputMT.Instance.Update();
            switch (button)
            {
                case 0: return _mouseButton0.up;
                case 1: return _mouseButton1.up;
                case 2: return _mouseButton2.up;
            }
            return false;
        }

        /// <summary>
        /// True only once every button is released and at least one was released this refresh.
        /// </summary>
        public static bool _GetMouseButtonUp()
        {
            if (CountHeldButtons() != 0) return false;
            return _mouseButton0.up || _mouseButton1.up || _mouseButton2.up;
        }

        public static bool GetMouseButtonUp()
        {
            InputMT.Instance.Update();
            return _GetMouseButtonUp();
        }

        /// <summary>
        /// Returns a default Touch when no finger is tracked.
        /// </summary>
        public static Touch GetTouch()
        {
            InputMT.Instance.Update();
            return tracking ? _currTouch : new Touch();
        }

        /// <summary>
        /// Reads the flag without refreshing, so before any getter or Update runs this frame it
        /// still shows the previous refresh.
        /// </summary>
        public static bool isTouch
        {
            get
            {
                return tracking;
            }
        }

        /// <summary>
        /// Returns -1 when no finger is tracked.
        /// </summary>
        public static int GetTouchID()
        {
            InputMT.Instance.Update();
            return tracking ? tracking_id : -1;
        }
    }

}//Namespace UnityEngine
