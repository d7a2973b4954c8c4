using System;
using UnityEngine;

/// <summary>
/// Global state of the app's UI: open views, the widget lock and the parental gate service.
/// </summary>
public class AppState : GlobalSingletonBehaviourStd<AppState>
{
	/// <summary>
	/// Messenger event names.
	/// </summary>
	public static class EventTypes
	{
		// A push message arrived: (message, additionalData, isActive).
		public const string pnsNotification = "pnsNotification";
		// The cross-promotion view is about to be created.
		public const string cpBeforeCreateUIView = "cpBeforeCreateUIView";
		// Creating the cross-promotion view was cancelled.
		public const string cpCancelCreateUIView = "cpCancelCreateUIView";
		// The cross-promotion view is shown or hidden: (isShow).
		public const string cpShowUIView = "cpShowUIView";
		// The cross-promotion view was closed.
		public const string cpAfterCloseUIView = "cpAfterCloseUIView";
		// An action on the cross-promotion stamp: (CPStampAction, bool).
		public const string cpStampAction = "cpStampAction";
	}

	/// <summary>
	/// While true, widgets ignore touches (set during button animations).
	/// </summary>
	public bool lockWidgets = false;

	/// <summary>
	/// UI views open now.
	/// </summary>
	public MageAppUIViewMode UIViewMode = MageAppUIViewMode.None;

	public ParentalGateService parentalGateSvc;

	protected override void DoAwake()
	{
		parentalGateSvc = new ParentalGateService(this);
	}
}

/// <summary>
/// Parental gate: an action meant for adults (opening a store page) runs only after the gate view
/// was passed.
/// </summary>
public class ParentalGateService
{
	/// <summary>
	/// Resources path of the gate view prefab.
	/// </summary>
	public const string uriPrefab = "parentalGateUIView_P";

	AppState _appState;
	Action<bool> _callback;
	GameObject _view;

	public ParentalGateService(AppState appState)
	{
		_appState = appState;
	}

	/// <summary>
	/// Shows the gate view; the callback runs when the gate is passed.
	/// </summary>
	public void CreateUIView(Action<bool> callback)
	{
		var prefab = Resources.Load<GameObject>(uriPrefab);
		if (prefab == null)
		{
			Debug.LogError("ParentalGateService: no prefab '" + uriPrefab + "'");
			return;
		}
		_callback = callback;
		_view = (GameObject)UnityEngine.Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
		_appState.UIViewMode |= MageAppUIViewMode.ParentalGateView;
	}

	/// <summary>
	/// Called by the gate view on the right answer: closes the gate and runs the callback once.
	/// </summary>
	public void Passed()
	{
		var callback = _callback;
		if (_view != null)
		{
			UnityEngine.Object.Destroy(_view);
		}
		Closed();
		if (callback != null)
		{
			callback(true);
		}
	}

	/// <summary>
	/// The gate view was closed: the callback is dropped.
	/// </summary>
	public void Closed()
	{
		_callback = null;
		_view = null;
		_appState.UIViewMode &= ~MageAppUIViewMode.ParentalGateView;
	}
}
