/*
 * Sets the main camera's orthographic size from inspector curves keyed by screen aspect ratio. In
 * Awake, init records the key-time span of each usable curve and then applies the size at once or
 * after _FrameDelay frames. The first curve whose span contains the current aspect wins, and its
 * value at that aspect becomes the size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AndroidCameraChanger : MonoBehaviour {

    public AnimationCurve[] _SetValueWithCuve;
    public Vector2 _Offset;
    public int _FrameDelay;

    List<K_R> _RangePoints;

    void Awake()
    {
        init();
    }

    void init()
    {
        // With no curve array assigned, _RangePoints stays null and no size is ever set.
        if (_SetValueWithCuve != null)
        {
            _RangePoints = new List<K_R>(5);

            foreach (AnimationCurve curveX in _SetValueWithCuve)
            {
                // Curves with fewer than two keys are skipped, and the min < max check below also
                // drops a curve whose keys all share one time.
                if (curveX != null && curveX.keys.Length >= 2)
                {
                    Keyframe[] _keys = curveX.keys;
                    float max = -999999f;
                    float min = 999999f;

                    foreach (Keyframe var in _keys)
                    {
                        if(var.time <= min)
                            min = var.time;
                        if (var.time >= max)
                            max = var.time;
                    }

                    if (min < max)
                    {
                        K_R item;
                        item.min = min;
                        item.max = max;
                        item.curve = curveX;
                        _RangePoints.Add(item);
                    }
                }
            }

            if (_FrameDelay == 0)
                SetCameraSizeNow();
            else
                StartCoroutine(SetCameraSize());
        }
    }

    IEnumerator SetCameraSize()
    {
        // Each pass waits for one end of frame, so a _FrameDelay of 3 applies the size after three
        // rendered frames.
        for (int i = 0; i < _FrameDelay; )
        {
            yield return new WaitForEndOfFrame();
            ++i;
        }

        float asp = Camera.main.aspect;
        for (int i = 0; i < _RangePoints.Count; ++i)
        {
            // Spans are inclusive at both ends and checked in inspector order, so with spans
            // 1.3–1.6 and 1.6–2.0 an aspect of exactly 1.6 uses the first curve.
            if (asp >= _RangePoints[i].min & asp <= _RangePoints[i].max)
            {
                Camera.main.orthographicSize = _RangePoints[i].curve.Evaluate(asp);
                break;
            }
        }
    }

    void SetCameraSizeNow()
    {
        float asp = Camera.main.aspect;
        for (int i = 0; i < _RangePoints.Count; ++i)
        {
            if (asp >= _RangePoints[i].min & asp <= _RangePoints[i].max)
            {
                Camera.main.orthographicSize = _RangePoints[i].curve.Evaluate(asp);
                break;
            }
        }
    }
}
