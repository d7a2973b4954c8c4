/*
 * At start runs ifFull or ifLite according to the active app type in AppSettings; any other type
 * runs neither.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToDoIfFullLite : MonoBehaviour {
    public UnityEvent ifFull;
    public UnityEvent ifLite;

	void Start ()
    {
        if (AppSettings.Instance.appInfo.ActiveAppType == MageAppType.Full)
        {
            ifFull.Invoke();
        }

        if (AppSettings.Instance.appInfo.ActiveAppType == MageAppType.Lite)
        {
            ifLite.Invoke();
        }
	}
	
	void Update () {
	
	}
}
