using UnityEngine;

/// <summary>
/// Button that opens a UI view: instantiates the view prefab and marks its mode as open.
/// </summary>
public class OpenUIView : ButtonWidget
{
	// Resources path of the view prefab.
	public string uriPrefab;
	public MageAppUIViewMode mode = MageAppUIViewMode.None;

	protected override void DoTouch()
	{
		var prefab = Resources.Load<GameObject>(uriPrefab);
		if (prefab == null)
		{
			Debug.LogError("OpenUIView: no prefab '" + uriPrefab + "'");
			return;
		}
		Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
		AppState.Instance.UIViewMode = mode;
	}
}

/// <summary>
/// Button that closes the UI view it belongs to (the root of its hierarchy).
/// </summary>
public class CloseUIView : ButtonWidget
{
	protected override void DoTouch()
	{
		var appState = AppState.Instance;
		// Closing the parental gate view drops the gate's callback.
		if ((appState.UIViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView)
		{
			appState.parentalGateSvc.Closed();
		}
		Destroy(transform.root.gameObject);
		appState.UIViewMode = MageAppUIViewMode.None;
	}
}

/// <summary>
/// Button that closes the cross-promotion view and tells the listeners it is closed.
/// </summary>
public class CPUIViewClose : ButtonWidget
{
	protected override void DoTouch()
	{
		Destroy(transform.root.gameObject);
		AppState.Instance.UIViewMode &= ~MageAppUIViewMode.CrossPromotionView;
		Messenger.Broadcast(AppState.EventTypes.cpAfterCloseUIView);
	}
}
