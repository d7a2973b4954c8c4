/*
 * Each frame invokes _Off while the slider is at zero and _On otherwise, so listeners run
 * repeatedly, not only on change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SoundSliderIconOn : MonoBehaviour {

    public Slider _Slider;
    public UnityEvent _On;
    public UnityEvent _Off;


	void Update () {
        if (_Slider == null)
            return;

        if (_Slider.value == 0)
        {
            _Off.Invoke();
        }
        else
        {
            _On.Invoke();
        }
	}
}
