/*
 * A button for the app named by appKey that either opens the app or sends the user to its store
 * page, both through AppDomainController. The installed state decides which of localAppLink or
 * storeAppLink is active and whether a parental gate is needed. That state comes from the cached
 * value at start, from "mg_adChangeStateAppLink" broadcasts, and from a forced check on every
 * touch.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using FullInspector;

public class OpenAppLinkButton : ButtonWidget 
{
	[InspectorCategory("Action")]
	[InspectorMargin(16)]
	public string appKey;

	[InspectorCategory("Action")]
	[InspectorMargin(16)]
	[InspectorTooltip("Сделать актиным GameObject, когда AppLink локальная(приложение установленно)")]
	public GameObject localAppLink;

	[InspectorCategory("Action")]
	[InspectorTooltip("Сделать актиным GameObject, когда AppLink магазтна(приложение не установленно)")]
	public GameObject storeAppLink;

	[InspectorCategory("Action")]
	[InspectorMargin(16)]
	[InspectorTooltip("Если false то позволяет блокировать обработку Touch через AppState.Instance.lockWidgets")]
	public bool ignoreLockWidget=false;

	[InspectorCategory("Action")]
	public bool addListenerRefreshAppLink=true;

	/// <summary>
	/// Write-only; setting it switches the two GameObjects and the gate. For example, not installed
	/// with app type Full sets parentalGate true, while installed always sets it false.
	/// </summary>
	protected bool AppIsInstalled
	{
		set
		{
			_appIsInstalled=value;
			if(localAppLink!=null)
				localAppLink.SetActive(_appIsInstalled);
			if(storeAppLink!=null)
				storeAppLink.SetActive(!_appIsInstalled);
			widgetSettings.parentalGate=!_appIsInstalled;
			widgetSettings.parentalGate=widgetSettings.parentalGate && _appType==MageAppType.Full;

		}
	}

	private MageAppType _appType;
	private bool _appIsInstalled=false;

	/// <summary>
	/// Every listening button gets each app's change, so only a matching key updates this one.
	/// </summary>
	void OnRefreshAppLink(string a_appKey,bool isInstalled)
	{
		if(appKey==a_appKey)
			AppIsInstalled=isInstalled;
	}

	protected override void DoAwake()
	{
		_appType=AppSettings.Instance.appInfo.ActiveAppType;
		if(addListenerRefreshAppLink)
			Messenger.AddListener<string,bool>("mg_adChangeStateAppLink",OnRefreshAppLink);
	}

	/// <summary>
	/// Reads the cached state without a forced check.
	/// </summary>
	protected override void DoStart()
	{
		//Асинхронное обновление состояния
		AppIsInstalled=GlobalSingletonBehaviourStd<AppDomainController>.Instance.AppIsInstalled(appKey);
	}
	/// <summary>
	/// &amp;&amp; binds before ||, so the touch is dropped when widgets are locked and not ignored,
	/// or when the widget cannot execute.
	/// </summary>
	protected override bool DoBreakTouch()
	{
		return !ignoreLockWidget && GlobalSingletonBehaviourStd<AppState>.Instance.lockWidgets || !(widgetSettings.canExecute);
	}
	
	/// <summary>
	/// Forcing the check here means the gate decision below uses the current install state.
	/// </summary>
	protected override void DoTouch()
	{
		//Синхронное принятие решения по показу
		AppIsInstalled=GlobalSingletonBehaviourStd<AppDomainController>.Instance.AppIsInstalled(appKey,true);
		Analytics.CustomEvent("AppLink",new Dictionary<string,object>{{"action","touch"},{"app",appKey}});
		if(widgetSettings.parentalGate)
		{
			// GoAppLink runs only from the gate's callback.
			GlobalSingletonBehaviourStd<AppState>.Instance.parentalGateSvc.CreateUIView((p)=>{
				GlobalSingletonBehaviourStd<AppDomainController>.Instance.GoAppLink(appKey);
			});
		}
		else
		{
			GlobalSingletonBehaviourStd<AppDomainController>.Instance.GoAppLink(appKey);
		}
	}

	/// <summary>
	/// Removes the listener only if it was added and the event is still registered.
	/// </summary>
	protected override void DoDestroy()
	{
		if(addListenerRefreshAppLink && Messenger.eventTable.ContainsKey("mg_adChangeStateAppLink"))
			Messenger.RemoveListener<string,bool>("mg_adChangeStateAppLink",OnRefreshAppLink);
	}
}
