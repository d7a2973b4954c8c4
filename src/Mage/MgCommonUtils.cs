using UnityEngine;

/// <summary>
/// Common helpers: settings assets and app links.
/// </summary>
public static class MgCommonUtils
{
	/// <summary>
	/// Loads the asset subPath + assetName from Resources, or creates a new one with the defaults.
	/// The extension (".asset") names the file in the project; Resources loads without it.
	/// </summary>
	public static T CreateFromResources<T>(string subPath, string assetName, string ext) where T : ScriptableObject
	{
		var asset = Resources.Load<T>(subPath + assetName);
		if (asset == null)
		{
			asset = ScriptableObject.CreateInstance<T>();
		}
		return asset;
	}

	/// <summary>
	/// URI that opens the installed app: its URL scheme is its app id.
	/// </summary>
	public static string GetAppLocalUri(string appId)
	{
		return appId + "://";
	}

	/// <summary>
	/// Opens the app's page in the store.
	/// </summary>
	public static void GetAppInStore(string appId)
	{
		Application.OpenURL(AppSettings.Instance.appInfo.GetUriInStore(appId));
	}
}
