using System;
using UnityEngine;

/// <summary>
/// Base of the UI buttons: counts touches in process and calls DoTouch on a click (InputMT sends
/// the OnMouse...MT messages), unless DoBreakTouch says the touch is blocked.
/// </summary>
public class ButtonWidget : MonoBehaviour
{
	[Serializable]
	public class WidgetSettings
	{
		// False blocks the widget's touch.
		public bool canExecute = true;
		// True sends the touch through the parental gate first.
		public bool parentalGate = false;
	}

	/// <summary>
	/// Number of widgets pressed now.
	/// </summary>
	public static int countTouchInProcess = 0;

	public WidgetSettings widgetSettings = new WidgetSettings();

	bool _touchInProcess = false;

	void Awake()
	{
		DoAwake();
	}

	void Start()
	{
		DoStart();
	}

	void OnDestroy()
	{
		// A widget destroyed while pressed no longer counts.
		EndTouch();
		DoDestroy();
	}

	void OnMouseDownMT()
	{
		if (!_touchInProcess)
		{
			_touchInProcess = true;
			countTouchInProcess++;
		}
	}

	void OnMouseUpMT()
	{
		EndTouch();
	}

	void OnMouseUpAsButtonMT()
	{
		if (!DoBreakTouch())
		{
			DoTouch();
		}
	}

	void EndTouch()
	{
		if (_touchInProcess)
		{
			_touchInProcess = false;
			countTouchInProcess--;
		}
	}

	protected virtual void DoAwake()
	{

	}

	protected virtual void DoStart()
	{

	}

	protected virtual void DoDestroy()
	{

	}

	/// <summary>
	/// True blocks the touch; by default when the widget cannot execute.
	/// </summary>
	protected virtual bool DoBreakTouch()
	{
		return !widgetSettings.canExecute;
	}

	protected virtual void DoTouch()
	{

	}
}
