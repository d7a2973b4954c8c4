/*
 * Picks a URI for the running platform from an inspector-edited dictionary, with defaultUri as the
 * base value.
 */
using System;
using FullInspector;
using UnityEngine;
using System.Collections.Generic;

public class UriLabel : MonoBehaviour
{
	[ShowInInspector]
	[InspectorHeader("Список uri для платформ")]
	[InspectorMargin(16)]
	public UriLabelSettings uriSettings;

	[Serializable]
	public class UriLabelSettings : BaseObject
	{
		[InspectorOrder(1)]
		[InspectorMargin(12)]
		public string defaultUri;

		[SerializeField]
		[InspectorHidePrimary] 
		private Dictionary<RuntimePlatform, string> _uri;

		[ShowInInspector]
		[InspectorOrder(2)]
		public Dictionary<RuntimePlatform, string> uri
		{
			get
			{
				if (_uri == null)
				{
					_uri = new Dictionary<RuntimePlatform, string>();
				}

				// An empty map is refilled with iOS and Android both set to the current
				// defaultUri; later changes to defaultUri do not update these entries.
				if (_uri.Count < 1)
				{
					_uri = new Dictionary<RuntimePlatform, string>
					{
						{RuntimePlatform.IPhonePlayer, defaultUri},
						{RuntimePlatform.Android, defaultUri}
					};
				}

				return _uri;
			}

			private set {
				_uri = value;
			}
		}
	}

	public string GetUri()
	{
		// Looks up Application.platform with SafeGet, passing defaultUri as the second argument.
		return uriSettings.uri.SafeGet(Application.platform, uriSettings.defaultUri);
	}
}
