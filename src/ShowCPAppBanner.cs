/*
 * Sends a cross-promotion show or hide message through Messenger, either from the public methods
 * or when the show field changes.
 */
using UnityEngine;

public class ShowCPAppBanner : MonoBehaviour {
    public bool show = false;
    bool _show_ = false;

    public void ShowBaner(bool _show)
    {
        Messenger.Broadcast<CPStampAction, bool>(AppState.EventTypes.cpStampAction, CPStampAction.Show, _show);
        _show_ = show;
    }
    public void Show()
    {
        Messenger.Broadcast<CPStampAction, bool>(AppState.EventTypes.cpStampAction, CPStampAction.Show, true);
        _show_ = true;
        _show_ = show;
    }
    public void Hide()
    {
        Messenger.Broadcast<CPStampAction, bool>(AppState.EventTypes.cpStampAction, CPStampAction.Show, false);
        _show_ = false;
        _show_ = show;
    }

    public void HideBaner()
    {
        Messenger.Broadcast<CPStampAction, bool>(AppState.EventTypes.cpStampAction, CPStampAction.Show, false);
        _show_ = false;
        _show_ = show;
    }

    void Start()
    {
        _show_ = show;
    }

	void FixedUpdate () {
        // A change of show triggers the broadcast, and ShowBaner then copies show into _show_, so
        // it fires once per change.
        if (_show_ != show)
        {
            ShowBaner(show);
        }
	}
}
