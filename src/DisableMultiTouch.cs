/*
 * Turns off Unity multitouch input globally on the tenth Update; the count restarts whenever
 * OnEnter runs.
 */
using UnityEngine;

//// Stop multitouch for event
public class DisableMultiTouch : MonoBehaviour {
    int i;
	void OnEnter() {
        i = 0;
    }
    void Update()
    {
        if (i<10)
        {
            i++;
            if (i==10)
                Input.multiTouchEnabled = false;
        }
    }
}
