/*
 * Sets the device screen sleep timeout, in seconds, from CanSleep and SleepTime.
 */
using UnityEngine;

public class Sleep : MonoBehaviour {
    bool canSleep = false;
    public int SleepTime = 180;
    public bool CanSleep = true;

    void Start () {
        canSleep = CanSleep;

        if (canSleep)
        {
            Screen.sleepTimeout = SleepTime;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
	

	void Update () {
        // Only a change of CanSleep reapplies the setting; a changed SleepTime alone waits until
        // then.
        if (canSleep != CanSleep)
        { 
            canSleep = CanSleep;

            if (canSleep)
            {
                Screen.sleepTimeout = SleepTime;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
        }



	}
}
