using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Singleton that tracks, per app key from the active app domain settings, whether a related app is
/// installed, and opens it or its store page.
/// </summary>
public class AppDomainController:GlobalSingletonBehaviourStd<AppDomainController>
{
	Dictionary<string,AppSettings.AppDomainSettings> _appDomains;
	Dictionary<string,bool> _appLinkLocal;
	
	bool _refreshStatus;
	
	public AppDomainController() : base()
	{
	
	}
	
	//Возвращает локальную доступность AppLinka приложения
	public bool AppIsInstalled(string appKey,bool forceCheck=false)
	{
		// With forceCheck the cached value is refreshed first, so the answer reflects the device
		// right now; otherwise it is the last cached result.
		if(forceCheck)
			CheckAppLink(appKey); 
		if(_appLinkLocal.ContainsKey(appKey))
			return _appLinkLocal[appKey];
		// Unknown keys read as not installed.
		return false;
	}

	//В рантайме может измениться установленность приложений, после апгрейда с нашими приложениями или после удаления приложения
	//Лучше не дергать эту функцию часто, наверное раз в минуту достаточно
	public void RefreshAppLinks()
	{
		// Iterates over a copy of the keys because CheckAppLink writes into _appLinkLocal, which
		// would break enumeration of the live key collection.
		foreach(var appKey in new List<string>(_appLinkLocal.Keys))
		{
			var wasInstalled=_appLinkLocal[appKey];
			CheckAppLink(appKey);
			// Broadcasts only when the installed state flipped and someone listens; broadcasting
			// with no listener registered is avoided by the eventTable check.
			if(wasInstalled!=_appLinkLocal[appKey] && Messenger.eventTable.ContainsKey("mg_adChangeStateAppLink"))
			{
				Messenger.Broadcast("mg_adChangeStateAppLink",appKey,_appLinkLocal[appKey]); 
			}
		}
	}

	/// <summary>
	/// Returns true when a Single or Full entry was handled; the Lite-only branch still opens the
	/// app or the store but returns false.
	/// </summary>
	public bool GoAppLink(string appKey) 
	{
		if(string.IsNullOrEmpty(appKey))
			return false;
		if(!_appDomains.ContainsKey(appKey))
			return false;
		var appDomain=_appDomains[appKey];
		var dicAppLinks=appDomain.AppLinks;
		
		string appId,storeAppId,localUri;
		

		
		//Логика открытия следующая:
		//Если у данного сервиса одна версия, то можем только перекинуть его работать или установить
		if(dicAppLinks.ContainsKey(MageAppType.Single))
		{
			appId=dicAppLinks[MageAppType.Single].appId;
			localUri=MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(localUri)) 
			{
				_appLinkLocal[appKey]=true;
				Analytics.CustomEvent("AppLink",new Dictionary<string,object>{{"action","open"},{"app",appKey}});
				SysUtilsProxy.OpenApp(localUri);
			}
			else
			{
				_appLinkLocal[appKey]=false;
				Analytics.CustomEvent("AppLink",new Dictionary<string,object>{{"action","openStore"},{"app",appKey}});
				MgCommonUtils.GetAppInStore(appId);
			}
			return true;
		}
		 
		
		
		//Если у сервиса две версии, Lite Full , тут тоже всё просто
		if(dicAppLinks.ContainsKey(MageAppType.Full))
		{
			appId=dicAppLinks[MageAppType.Full].appId;
			localUri=MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(localUri)) 
			{
				_appLinkLocal[appKey]=true;
				SysUtilsProxy.OpenApp(localUri);
			}
			else if(dicAppLinks.ContainsKey(MageAppType.Lite))
			{
				storeAppId=appId;
				appId=dicAppLinks[MageAppType.Lite].appId;
				localUri=MgCommonUtils.GetAppLocalUri(appId);
				if(SysUtilsProxy.AppIsInstalled(localUri)) 
				{
					_appLinkLocal[appKey]=true;
					SysUtilsProxy.OpenApp(localUri);
				}
				else 
				{
					_appLinkLocal[appKey]=false;
					// When neither version is installed, a Full build sends the user to the Full
					// store page and any other build to the Lite page.
					if (AppSettings.Instance.appInfo.ActiveAppType==MageAppType.Full)
						MgCommonUtils.GetAppInStore(storeAppId);
					else
						MgCommonUtils.GetAppInStore(appId);

				}
			}
			else
			{
				_appLinkLocal[appKey]=false;
				MgCommonUtils.GetAppInStore(appId);
			}
			return true;
		}
		
		
		//Если у данной версии только Lite версия, то мы можем только установить Lite версию
		if(dicAppLinks.ContainsKey(MageAppType.Lite))
		{
			appId=dicAppLinks[MageAppType.Lite].appId;
			localUri=MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(localUri)) 
			{
				_appLinkLocal[appKey]=true;
				SysUtilsProxy.OpenApp(localUri);
			}
			else
			{
				_appLinkLocal[appKey]=false;
				MgCommonUtils.GetAppInStore(appId);
			}
		
		}
		
		// Reached for the Lite-only case and when the domain has no known app type at all.
		return false;
	}
	
	
	//Проверка установленности приложений
	bool CheckAppLink(string appKey)
	{
		if(string.IsNullOrEmpty(appKey))
			return false;
		if(!_appDomains.ContainsKey(appKey))
			return false;
		var appDomain=_appDomains[appKey];
		var dicAppLinks=appDomain.AppLinks;
		string appId=string.Empty;
		string localUri=string.Empty;
		//Если у сервиса одна версия, Single то тут всё просто
		if(dicAppLinks.ContainsKey(MageAppType.Single))
		{
			appId=dicAppLinks[MageAppType.Single].appId;
			localUri=MgCommonUtils.GetAppLocalUri(appId);
			_appLinkLocal[appKey]=SysUtilsProxy.AppIsInstalled(localUri); 
			return true;
		}
		
		//Если у сервиса две версии, Lite Full , тут тоже всё просто
		if(dicAppLinks.ContainsKey(MageAppType.Full))
		{
			appId=dicAppLinks[MageAppType.Full].appId;
			localUri=MgCommonUtils.GetAppLocalUri(appId);
			// Either version being installed counts as installed for this key.
			if(SysUtilsProxy.AppIsInstalled(localUri)) 
				_appLinkLocal[appKey]=true;
			else if(dicAppLinks.ContainsKey(MageAppType.Lite))
			{
				appId=dicAppLinks[MageAppType.Lite].appId;
				localUri=MgCommonUtils.GetAppLocalUri(appId);
				_appLinkLocal[appKey]=SysUtilsProxy.AppIsInstalled(localUri);
			}
			else
				_appLinkLocal[appKey]=false;
				
			return true;
		}
		
		
		//Если у данной версии только Lite версия, то проверяем только Lite версию
		if(dicAppLinks.ContainsKey(MageAppType.Lite))
		{
			appId=dicAppLinks[MageAppType.Lite].appId;
			localUri=MgCommonUtils.GetAppLocalUri(appId);
			_appLinkLocal[appKey]=SysUtilsProxy.AppIsInstalled(localUri);
		
		}
		
		return false;

	}

	
	protected override void DoAwake()
	{
		base.DoAwake();
	   // Every configured key gets an entry before its check, so lookups for configured keys never
	   // miss.
	   _appDomains=AppSettings.Instance.ActiveAppDomain;
	   _appLinkLocal=new Dictionary<string, bool>();
	   _refreshStatus=AppSettings.Instance.refreshAppLinksInResume;
	   foreach(var appKey in _appDomains.Keys)
	   {
		   _appLinkLocal.Add(appKey,false);
		   CheckAppLink(appKey);
	   }

	}
	
	void Start()
	{
		// Re-checks all apps 7 seconds after start and broadcasts any state changes found.
		MgCoroutineHelper.WaitThenCallback(7, () => 		
		{ 
			RefreshAppLinks();
		});
	}
    
	void OnApplicationPause(bool pauseStatus)
	{
		// Only on resume, and only when refreshing on resume is enabled in settings; the delay of
		// 3 seconds gives the app time to settle first.
		if(pauseStatus || !_refreshStatus)
			return;
		
		MgCoroutineHelper.WaitThenCallback(3, () => 		
		{ 
			RefreshAppLinks();
		});
	}
	
	

}
