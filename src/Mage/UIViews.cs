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
		Close(gameObject);
	}

	/// <summary>
	/// Closes the view that holds the object (the root of its hierarchy).
	/// </summary>
	public static void Close(GameObject obj)
	{
		var appState = AppState.Instance;
		// Closing the parental gate view drops the gate's callback.
		if ((appState.UIViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView)
		{
			appState.parentalGateSvc.Closed();
		}
		Destroy(obj.transform.root.gameObject);
		appState.UIViewMode = MageAppUIViewMode.None;
	}
}

/// <summary>
/// Answer button of the parental gate view: the right one passes the gate, a wrong one closes it.
/// </summary>
public class ParentalGateAnswer : ButtonWidget
{
	// True on the right answer.
	public bool isRight = false;

	protected override void DoTouch()
	{
		if (isRight)
		{
			AppState.Instance.parentalGateSvc.Passed();
		}
		else
		{
			CloseUIView.Close(gameObject);
		}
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
