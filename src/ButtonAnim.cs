/*
 * Makes a button pulse in scale when pressed. A press sets Target, or this object, to
 * MouseDownReactionScale, and the release restores it; if the pointer did not leave in between,
 * the release starts an animation driven by Curve. While that animation runs, the static isBusy
 * flag and AppState.lockWidgets block other ButtonAnim animations. Update evaluates the curve each
 * frame, and Disable clears the state and releases both locks once the last key's time is reached.
 * LOCK_ALL_BUTTONS gates every entry point, and CanExecute gates press, release and Start.
 */
using UnityEngine;

public class ButtonAnim : MonoBehaviour
{
    public GameObject Target;

    public bool CanExecute = true;

    /// <summary>
    /// The default curve overshoots to 1.22, dips to 0.85 and settles at 1.0 at 0.43 seconds; these
    /// values become the x and y scale directly, not relative to the original scale.
    /// </summary>
    public AnimationCurve Curve = new AnimationCurve(new Keyframe[6] {
        new Keyframe(0.0f, 1.2f),
        new Keyframe(0.05f, 1.22f),
        new Keyframe(0.2f, 0.85f),
        new Keyframe(0.3f, 1.08f),
        new Keyframe(0.38f, 0.96f),
        new Keyframe(0.43f, 1.0f),
    });

    public bool UseMouseDownAndUp = true;

    public bool MouseDownReaction = true;
    public Vector3 MouseDownReactionScale = new Vector3(1.2f,1.2f,1f);

    public UnityEngine.Events.UnityEvent OnStart;
    public UnityEngine.Events.UnityEvent OnFinish;

    public bool PlayOnStart;

    bool _enable;
    Transform _transform;
    float _time;
    float _timeEnd;
    bool _mouseDownWaitEnd;
    Vector3 _scale = Vector3.one;
    Vector3 MouseDownReactionDefaultScale = Vector3.one;
    bool _noExit = true;

    /// <summary>
    /// Static, so setting it blocks every ButtonAnim instance at once.
    /// </summary>
    public static bool LOCK_ALL_BUTTONS;

    void Start()
    {
        if (LOCK_ALL_BUTTONS) return;
        if (!CanExecute) return;
        if (PlayOnStart) StartAnimation();
    }

    public void StartAnimation()
    {
        if (LOCK_ALL_BUTTONS) return;
        if (_enable) return;
        if (isBusy) return;
        if (ButtonWidget.countTouchInProcess > 0) return;

        // A curve with fewer than two keys has nothing to animate, so the call returns before
        // taking any lock.
        if (Curve == null) return;
        if (Curve.length < 2) return;

        GlobalSingletonBehaviourStd<AppState>.Instance.lockWidgets = true;

        isBusy = true;
        if (Target == null)
        {
            _transform = transform;
        }
        else
        {
            _transform = Target.transform;
        }

        _scale = _transform.localScale;
        _enable = true;
        // _timeEnd becomes the latest key time, which is 0.43 for the default curve.
        foreach(var k in Curve.keys)
        {
            if (k.time >= _timeEnd) _timeEnd = k.time;
        }
        OnStart.Invoke();
    }

    /// <summary>
    /// Shared by all instances, so only one button animates at a time.
    /// </summary>
    static bool isBusy = false;

    public void OnMouseDownMT()
    {
        if (LOCK_ALL_BUTTONS) return;
        if (!CanExecute) return;
        if (ButtonWidget.countTouchInProcess > 0) return;

        // Reset on each press; OnMouseExitMT clears it, so a release after an exit skips the
        // animation.
        _noExit = true;

        if (MouseDownReaction)
        {
            if (Target == null) { _transform = transform; } else { _transform = Target.transform; }
            MouseDownReactionDefaultScale = _transform.localScale;
            _transform.localScale = MouseDownReactionScale;
            _mouseDownWaitEnd = true;
        }
    }

    public void OnMouseExitMT()
    {
        if (LOCK_ALL_BUTTONS) return;
        _noExit = false;
        if (_mouseDownWaitEnd)
        {
            if (_transform == null) { if (Target == null) { _transform = transform; } else { _transform = Target.transform; } }
            _mouseDownWaitEnd = false;
            _transform.localScale = MouseDownReactionDefaultScale;
        }
    }

    public void OnMouseUpAsButtonMT()
    {
        if (LOCK_ALL_BUTTONS) return;
        if (!CanExecute) return;

        if (_mouseDownWaitEnd)
        {
            _mouseDownWaitEnd = false;
            if (_transform == null) { if (Target == null) { _transform = transform; } else { _transform = Target.transform; } }
            _transform.localScale = MouseDownReactionDefaultScale;
        }

        // After an exit, the release only re-arms _noExit and does not animate.
        if (!_noExit)
        {
            _noExit = true;
            return;
        }

        if (UseMouseDownAndUp==true) StartAnimation();
    }

    void Update()
    {
        if (!_enable) return;
        // The finish check runs before time advances, so the final scale is the curve value at the
        // first time at or past _timeEnd.
        if (_time >= _timeEnd)
        {
            if (OnFinish != null) OnFinish.Invoke();
            Disable();
            return;
        }
        _time += Time.deltaTime;
        _scale.x = Curve.Evaluate(_time);
        _scale.y = _scale.x;
        // Only x and y follow the curve; z keeps its current value.
        _scale.z = _transform.localScale.z;
        _transform.localScale = _scale;
    }

    void Disable()
    {
        _enable = false;
        // _scale is reset, but the target's localScale stays at the last curve value.
        _scale = Vector3.one;
        _transform = null;
        _time = 0f;
        _timeEnd = 0f;

        GlobalSingletonBehaviourStd<AppState>.Instance.lockWidgets = false;
        isBusy = false;
    }
}
