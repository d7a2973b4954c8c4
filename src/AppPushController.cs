/*
 * Starts OneSignal push notifications when the PNS settings are enabled and carry a non-empty app
 * id. Each incoming notification goes to a static handler, which forwards it to the live instance
 * and logs an analytics event. The instance rebroadcasts it through Messenger only if a listener
 * exists. If push is off, the singleton releases itself after 7 seconds.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
public class AppPushController:GlobalSingletonBehaviourStd<AppPushController>
{


public const string handleNotificationEvent="PushHandle";

public const string pushInitEvent="PushInit";

/// <summary>
/// Stays 0 until focus is first lost, so until then timeSincePause equals time since startup.
/// </summary>
static float _timePause=0;



static void HandleNotification(string message,Dictionary<string, object> additionalData, bool isActive)
{
	// Checks the instance because it may already have been released.
	if(GlobalSingletonBehaviourStd<AppPushController>._instance!=null)
		GlobalSingletonBehaviourStd<AppPushController>._instance.DoNotification(message,additionalData,isActive);
	Analytics.CustomEvent(handleNotificationEvent,new Dictionary<string, object>(){
		{"message",message},
		{"isActive",isActive},
		{"timeSinceStartup",Time.realtimeSinceStartup},
		{"timeSincePause",Time.realtimeSinceStartup-_timePause},
	});
}

protected void DoNotification (string message, Dictionary<string, object> additionalData, bool isActive) 
{
	if(Messenger.eventTable.ContainsKey(AppState.EventTypes.pnsNotification))
		Messenger.Broadcast(AppState.EventTypes.pnsNotification, message, additionalData, isActive);
}

void Shutdown()
{
	GlobalSingletonBehaviourStd<AppPushController>.Release();
}

void Start()
{
	var pns=AppSettings.Instance.PNS;
	// With PNS disabled or no app id, Shutdown runs after 7 seconds instead.
	if(pns.enabled && !string.IsNullOrEmpty(pns.appId))
	{
		OneSignal.Init(pns.appId,pns.googleProjectNumber,(string message,Dictionary<string, object> additionalData,bool isActive)=>HandleNotification(message,additionalData,isActive));
		OneSignal.EnableInAppAlertNotification(pns.inAppAlertNotification);
		Analytics.CustomEvent(pushInitEvent,new Dictionary<string, object>(){{"timeSinceStartup",Time.realtimeSinceStartup}});
	
	}
	else
		Invoke("Shutdown",7.0f);

}

    /// <summary>
    /// Unity passes the focus state here, so this stores the moment focus was lost.
    /// </summary>
    void OnApplicationFocus(bool paused)
	{
		if(!paused)
		   _timePause=Time.realtimeSinceStartup;
	}

}
