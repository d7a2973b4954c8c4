/*
 * Shows the two blocker objects GO1 and GO2 while a UI view is being created or shown. It hides
 * them when creation is cancelled, when the view is hidden, or when the view is closed. Listeners
 * are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class BlockScreen : MonoBehaviour {

    public GameObject GO1;
    public GameObject GO2;
    void Awake()
    {
        Messenger.AddListener(AppState.EventTypes.cpBeforeCreateUIView, OnBeforeCreateUIView_CP);
        Messenger.AddListener(AppState.EventTypes.cpCancelCreateUIView, OnCancelCreateUIView_CP);
        Messenger.AddListener<bool>(AppState.EventTypes.cpShowUIView,    OnShowUIView_CP);
        // The after-close event shares the cancel handler, so both leave the blockers hidden.
        Messenger.AddListener(AppState.EventTypes.cpAfterCloseUIView, OnCancelCreateUIView_CP);
    }


    private void OnBeforeCreateUIView_CP()
    {
        GO1.SetActive(true);
        GO2.SetActive(true);
    }
    private void OnCancelCreateUIView_CP()
    {
        GO1.SetActive(false);
        GO2.SetActive(false);
    }
    private void OnShowUIView_CP(bool isShow)
    {
        if (isShow) {
            GO1.SetActive(true);
            GO2.SetActive(true);
        } else {
            GO1.SetActive(false);
            GO2.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Each removal runs only while its event is still a key in Messenger's event table.
        if (Messenger.eventTable.ContainsKey(AppState.EventTypes.cpBeforeCreateUIView))
        {
            Messenger.RemoveListener(AppState.EventTypes.cpBeforeCreateUIView, OnBeforeCreateUIView_CP);
        }
        if (Messenger.eventTable.ContainsKey(AppState.EventTypes.cpCancelCreateUIView))
        {
            Messenger.RemoveListener(AppState.EventTypes.cpCancelCreateUIView, OnCancelCreateUIView_CP);
        }
        if (Messenger.eventTable.ContainsKey(AppState.EventTypes.cpShowUIView))
        {
            Messenger.RemoveListener<bool>(AppState.EventTypes.cpShowUIView, OnShowUIView_CP);
        }
        if (Messenger.eventTable.ContainsKey(AppState.EventTypes.cpAfterCloseUIView))
        {
            Messenger.RemoveListener(AppState.EventTypes.cpAfterCloseUIView, OnCancelCreateUIView_CP);
        }
    }
}
