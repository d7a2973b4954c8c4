using System;

/// <summary>
/// Edition of the app: full, lite (part of the content) or a single-version app.
/// </summary>
public enum MageAppType
{
	Full,
	Lite,
	Single
}

/// <summary>
/// UI languages; AppSettings.UISettings expects exactly 12 of them.
/// </summary>
public enum MageAppUILang
{
	none,
	en,
	ru,
	jp,
	fr,
	sp,
	it,
	pt,
	de,
	cn,
	kr,
	tr
}

/// <summary>
/// Open UI views; flags, so several views can be open at once.
/// </summary>
[Flags]
public enum MageAppUIViewMode
{
	None = 0,
	CrossPromotionView = 1,
	InAppView = 2,
	BuyFullVersionView = 4,
	ParentalGateView = 8,
	SettingsView = 16,
	HelpView = 32
}

/// <summary>
/// Store category of the product.
/// </summary>
public enum MageAppCategory
{
	Entertainment
}

/// <summary>
/// Android store the app is sold in.
/// </summary>
public enum MageAppAndroidStore
{
	Google_play
}

/// <summary>
/// Actions on the cross-promotion stamp (banner).
/// </summary>
public enum CPStampAction
{
	Show
}

namespace Mage.Effects
{
	/// <summary>
	/// Default screen fading parameters kept in the settings (AppSettings.EffectSettings.fading).
	/// </summary>
	[Serializable]
	public class FadingParams
	{
	}
}
