using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Параметры приложения по умолчанию. Производится однократная загрузка из файла. Значения редактируются в Inspector среде разработки.
/// Для использования параметров в коде используется статическое свойство AppSettings.Instance: AppSettings.Instance.appInfo и AppSettings.Instance.PNS
/// </summary>
#if UNITY_4_6 || UNITY_4_7
public class AppSettings : ScriptableObject
#else
public class AppSettings : FullInspector.BaseScriptableObject<FullInspector.FullSerializerSerializer>
#endif
{
  private const string assetName = "AppSettings";
  private const string subPath = "Settings/";
  private const string bundleVersionPattern = @"^([\d\.]+)$";

  /// <summary>
  /// Push Notification Service (PNS) parameters.
  /// </summary>
  [System.Serializable]
  public class PNSSettings : FullInspector.BaseObject
  {
    /// <summary>
    /// true - enable PNS; false - disabled PNS
    /// </summary>
    public bool enabled = false;
    /// <summary>
    /// ID приложения
    /// </summary>
    [FullInspector.InspectorShowIf("enabled")]
    public string appId;
    /// <summary>
    /// Номер проекта в системе Google API
    /// </summary>
    [FullInspector.InspectorShowIf("enabled")]
    public string googleProjectNumber;
    /// <summary>
    /// Показывать Push сообщения внутри приложения(когда приложение активно)
    /// </summary>
    [FullInspector.InspectorShowIf("enabled")]
    [FullInspector.InspectorTooltip("Показывать Push сообщения внутри приложения(когда приложение активно)")]
    public bool inAppAlertNotification = false;
  }

  /// <summary>
  /// App Link paramétres.
  /// </summary>
  [System.Serializable]
  public class AppLinkSettings : FullInspector.BaseObject
  {
    public string appId;
  }

  /// <summary>
  /// App Domain paramétres.
  /// </summary>
  [System.Serializable]
  public class AppDomainSettings : FullInspector.BaseObject
  {
    [FullInspector.InspectorKeyWidth(0.1f)]
    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppType, AppLinkSettings> _appLinks;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorKeyWidth(0.1f)]
    [FullInspector.InspectorHeader("Список AppLinks для AppDomain")]
    [FullInspector.InspectorMargin(20)]
    [FullInspector.ShowInInspector]
#endif
    public Dictionary<MageAppType, AppLinkSettings> AppLinks
    {
      get
      {
        if (_appLinks == null)
        {
          _appLinks = new Dictionary<MageAppType, AppLinkSettings>()
                        {
                            { MageAppType.Full, new AppLinkSettings()},
                            { MageAppType.Lite, new AppLinkSettings()}
                        };
        }
        return _appLinks;
      }
      set
      {
        if (value == null)
        {
          if (_appLinks == null)
          {
            _appLinks = new Dictionary<MageAppType, AppLinkSettings>()
                        {
                            { MageAppType.Full, new AppLinkSettings()},
                            { MageAppType.Lite, new AppLinkSettings()}
                        };
          }
        }
        else
        {
          _appLinks = value;
        }
      }
    }
  }

  /// <summary>
  /// Downloadable content settings
  /// </summary>
  [System.Serializable]
  public class DLCSettings : FullInspector.BaseObject
  {
    private const string defaultSuffixContentUri = "http://u.content-host.example";
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1)]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Trace in log into Debug mode")]
    [FullInspector.ShowInInspector]
#endif
    public bool trace = false;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2)]
    [FullInspector.ShowInInspector]
#endif
    public string SuffixContentUri { get { return defaultSuffixContentUri; } }
  }

  /// <summary>
  /// Cross-Promotion settings.
  /// </summary>
  [System.Serializable]
  public class CPSettings : FullInspector.BaseObject
  {
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1)]
    [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "TestMode: тестовый режим.")]
#endif
    /// <summary>
    /// TestMode: тестовый режим.
    /// </summary>
    public bool testMode = false;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2)]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "!D TestMode: Сброс сохраненных настроек.")]
    [FullInspector.InspectorTooltip("Применяется при testMode == true. Если true то сбрасывает сохраненные настройки!")]
    [FullInspector.InspectorShowIf("testMode")]
#endif
    /// <summary>
    /// !D TestMode: сброс сохраненных настроек.
    /// </summary>
    public bool resetActiveUpdate = true;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3)]
    [FullInspector.InspectorComment("Trace in log into Debug mode(define UNITY_DEBUG)")]
#endif
    /// <summary>
    /// Trace in log into Debug mode
    /// </summary>
    public bool trace = false;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(4)]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Индекс сцены с которой отключается фоновая загрузка контента.")]
    [FullInspector.InspectorTooltip("Индекс сцены с которой отключается фоновая загрузка контента. Если -1, то работает всегда.")]
#endif
    /// <summary>
    /// !D Индекс сцены с которой отключается фоновая загрузка контента.
    /// </summary>
    public int denyRunUpdateFromLevel = -1;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(0.1)]
    [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "Отключить кросс промоушен")]
#endif
    /// <summary>
    /// Отключить CP
    /// </summary>
    public bool disable;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(5.2)]
    [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "alwaysLandscape: в проекте только префаб для landscape UIView")]
#endif
    /// <summary>
    /// Параметр alwaysLandscape.
    /// True: в проекте используется только префаб для landscape UIView
    /// </summary>
    public bool alwaysLandscape = false;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(5)]
#endif
    public MageAppUIViewMode UIViewMode = MageAppUIViewMode.CrossPromotionView;

    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(5.5)]
#endif
    private Dictionary<MageAppUILang, string> _uriPrefabs;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(6)]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Пауза перед завершением задачи загрузки изображений. (>=0.25 sec)")]
#endif
    /// <summary>
    /// Пауза перед завершением задачи загрузки изображений:
    /// Минимальное значение: 0.25 cек.
    /// </summary>
    public float waitBeforeCompleteImagesLoading = 0.25f;

    public CPSettings()
      : base()
    {
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(5.51)]
    [FullInspector.ShowInInspector]
#endif
    public Dictionary<MageAppUILang, string> UriPrefabs
    {
      get
      {
        if (_uriPrefabs == null || _uriPrefabs.Count < 1)
        {
          _uriPrefabs = new Dictionary<MageAppUILang, string>()
                        {
                            {MageAppUILang.en,"UI/CPUIViewControl"},
                            {MageAppUILang.ru,"UI/CPUIViewControl"}
                        };
        }
        return _uriPrefabs;
      }
      set
      {
        this._uriPrefabs = value;
      }
    }
  }

  /// <summary>
  /// InApp Purchase settings
  /// </summary>
  [System.Serializable]
  public class IAPSettings : FullInspector.BaseObject
  {
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1)]
#endif
    public bool enabled = false;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2)]
    [FullInspector.InspectorShowIf("enabled")]
    [FullInspector.InspectorName("UIView Mode")]
#endif
    public MageAppUIViewMode UIViewMode = MageAppUIViewMode.InAppView;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2.1)]
    [FullInspector.InspectorName("Broadcast PlayMaker Events")]
#endif
    public bool broadcastPMEvents = true;

    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3)]
#endif
    private Dictionary<MageAppUILang, string> _uriPrefabs;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.1)]
    [FullInspector.InspectorShowIf("enabled")]
    [FullInspector.ShowInInspector]
#endif
    public Dictionary<MageAppUILang, string> UriPrefabs
    {
      get
      {
        if (_uriPrefabs == null || _uriPrefabs.Count < 1)
        {
          _uriPrefabs = new Dictionary<MageAppUILang, string>()
                        {
                            {MageAppUILang.en,"UI/InAppUIViewControl"},
                            {MageAppUILang.ru,"UI/InAppUIViewControl"}
                        };
        }
        return _uriPrefabs;
      }
      set
      {
        this._uriPrefabs = value;
      }
    }

    private bool isGetFullVersion { get { return !enabled; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2)]
    [FullInspector.InspectorShowIf("isGetFullVersion")]
#endif
    public MageAppUIViewMode GetFullVersionViewMode = MageAppUIViewMode.BuyFullVersionView;

    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3)]
#endif
    private Dictionary<MageAppUILang, string> _uriGfVPrefabs;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.1)]
    [FullInspector.InspectorShowIf("isGetFullVersion")]
    [FullInspector.ShowInInspector]
#endif
    public Dictionary<MageAppUILang, string> GetFullVersionUriPrefabs
    {
      get
      {
        if (_uriGfVPrefabs == null || _uriGfVPrefabs.Count < 1)
        {
          _uriGfVPrefabs = new Dictionary<MageAppUILang, string>()
                        {
                            {MageAppUILang.en,"UI/GetFullVersionViewControl"},
                            {MageAppUILang.ru,"UI/GetFullVersionViewControl"}
                        };
        }
        return _uriGfVPrefabs;
      }
      set
      {
        this._uriGfVPrefabs = value;
      }
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(4.1)]
    [FullInspector.InspectorTooltip("Задержка перед закрытием UIView InApp/GetFullVersion для создания эффектов")]
    [FullInspector.InspectorRange(0.2f, 2.0f)]
#endif
    public float timeWaitBeforeClose = 0.2f;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(5)]
#endif
    public bool trace = false;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorMargin(12)]
    [FullInspector.InspectorOrder(6)]
    [FullInspector.InspectorHeader("Отслеживать наличие полной врсии на устройстве")]
#endif
    public bool trackFullVersion = true;
  }

  /// <summary>
  /// Scene world index.
  /// </summary>
  [System.Serializable]
  public class SceneSettings : FullInspector.BaseObject
  {
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
#endif
    public int LogoIndex { get { return 0; } }
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
#endif
    /// <summary>
    /// !R MAIN_MENU_INDEX = 1; SceneWorld index. Start main scene.
    /// </summary>
    public int MainIndex { get { return 1; } }
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
#endif
    /// <summary>
    /// !R CONTENT_INDEX = 2; SceneWorld index. Start Content scene.
    /// </summary>
    public int ContentIndex { get { return 2; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorMargin(6)]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Splash scene (custom Logotype)")]
#endif
    /// <summary>
    /// SceneWorld index
    /// </summary>
    public int SplahIndex { get; private set; }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorMargin(6)]
    [FullInspector.InspectorTooltip("Сцена для очистки ресурсов")]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Очистка ресурсов")]
#endif
    /// <summary>
    /// SceneWorld index
    /// </summary>
    public int CleanerIndex { get; private set; }
  }

  /// <summary>
  /// User Interface settings: console, languages, Resources path
  /// </summary>
  [System.Serializable]
  public class UISettings : FullInspector.BaseObject
  {
    private const int LangCount = 12;

    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppUILang, bool> _supportedLang;

    [FullInspector.InspectorHidePrimary]
    [UnityEngine.SerializeField]
    private bool _isMultiLang = true;

    [FullInspector.InspectorHidePrimary]
    [UnityEngine.SerializeField]
    private MageAppUILang _defaultLang = MageAppUILang.en;

    /// <summary>
    /// !R
    /// </summary>
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "!R")]
#endif
    public bool IsMultiLang
    {
      get { return _isMultiLang; }
      private set { _isMultiLang = value; }
    }

    /// <summary>
    ///  !R Отображетаемый язык по умолчанию.
    /// </summary>
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "!R")]
#endif
    public MageAppUILang DefaultLang
    {
      get { return _defaultLang; }
      private set
      {
        if (value == MageAppUILang.en || value == MageAppUILang.ru)
        {
          _defaultLang = value;
        }
        else
          Debug.LogError("AppSettings:DefaultLang: '".AddTime() + value + "' no suppoerted value!");
      }
    }

    private string _defaultLangStr = string.Empty;
    /// <summary>
    /// !R Ключ для текущего языка приложения.
    /// </summary>
    public string DefaultLangStr
    {
      get
      {
        if (string.IsNullOrEmpty(_defaultLangStr))
        {
          _defaultLangStr = System.Enum.GetName(typeof(MageAppUILang), DefaultLang);
        }
        return _defaultLangStr;
      }
    }

    /// <summary>
    /// Флаг: true - приложение поддерживает мультиязыковость(интерфейс и тексты);  false - нет мультиязычности.
    /// </summary>
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorShowIf("_isMultiLang")]
#endif
    public Dictionary<MageAppUILang, bool> SupportedLang
    {
      get
      {
        if (_supportedLang == null || _supportedLang.Count < LangCount)
        {
          if (_supportedLang != null) _supportedLang.Clear();
          _supportedLang = new Dictionary<MageAppUILang, bool>
          {
            {  MageAppUILang.none, false},
            {  MageAppUILang.en  , true },
            {  MageAppUILang.ru  , true },
            {  MageAppUILang.jp  , false  },
            {  MageAppUILang.fr  , false    },
            {  MageAppUILang.sp  , false    },
            {  MageAppUILang.it  , false    },
            {  MageAppUILang.pt  , false    },
            {  MageAppUILang.de  , false    },
            {  MageAppUILang.cn  , false    },
            {  MageAppUILang.kr  , false    },
            {  MageAppUILang.tr  , false    }
          };
        }
        return _supportedLang;
      }
      set
      {
        if (value != null && value.Count == LangCount)
        {
          _supportedLang = value;
        }
      }
    }

    private const string defaultUrlHome = "http://vendor-site.example";
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorMargin(12)]
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Сайт: домашняя страница")]
    [FullInspector.ShowInInspector]
#endif
    public string UrlHome { get { return defaultUrlHome; } }

    private const string defaultUrlSupport = "http://vendor-site.example/support-common?userinfo=";
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Сайт: страница поддержки")]
    [FullInspector.ShowInInspector]
#endif
    public string UrlSupport { get { return defaultUrlSupport; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Screen SleepTimeout.NeverSleep = -1 or SleepTimeout.SystemSetting = -2")]
#endif
    public int sleepTimeout = SleepTimeout.NeverSleep;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Путь к текстовым assets в Resources")]
    [FullInspector.ShowInInspector]
#endif
    public string UriTexts { get { return "UI/Texts/"; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Путь к текстурам в Resources")]
    [FullInspector.ShowInInspector]
#endif
    public string UriTextures
    {
      get
      {
        return "UI/Textures/";
      }
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Путь к звуковым эффектам в Resources")]
    [FullInspector.ShowInInspector]
#endif
    public string UriSounds
    {
      get
      {
        return "UI/Sounds/";
      }
    }

    [System.NonSerialized]
    private string _clickName = "SingleClick";
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.None, "Имя аудиофайла клика")]
    [FullInspector.ShowInInspector]
#endif
    public string ClickName
    {
      private set
      {
        if (!string.IsNullOrEmpty(value))
        {
          _clickName = value;
        }
        else
          _clickName = "SingleClick";
      }
      get
      {
        return _clickName;
      }
    }
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
#endif
    public string UriClick { get { return UriSounds + ClickName; } }
  }

  /// <summary>
  /// Effect settings
  /// </summary>
  [System.Serializable]
  public class EffectSettings : FullInspector.BaseObject
  {
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorTooltip("Параметры по умолчанию для ScreenFading")]
#endif
    public Mage.Effects.FadingParams fading;
  }

  /// <summary>
  /// Application information
  /// </summary>
  [System.Serializable]
  public class AppInformation : FullInspector.BaseObject
  {
    private const string defaultSuffixBundleId = "com.ixlevan";
    private const string defaultCompanyName = "IXLEVAN LIMITED";

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1.1)]
#endif
    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppType, string> _productNames;
    private const string defaultProductName = "dummy";

    [FullInspector.InspectorHidePrimary]
    [UnityEngine.SerializeField]
    [FullInspector.InspectorOrder(1.3)]
    private Dictionary<MageAppType, string> _bundleVersions;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2.1)]
#endif
    [FullInspector.InspectorHidePrimary]
    [UnityEngine.SerializeField]
    private MageAppCategory _productCategory = MageAppCategory.Entertainment;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.1)]
#endif
    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppType, string> _appIds;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.3)]
#endif
    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppType, string> _shortBundleIds;

    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.35)]
#endif
    private Dictionary<RuntimePlatform, string> _prefixBundleId;

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorHeader("Android settings")]
    [FullInspector.InspectorDivider]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorShowIf("isAndroid")]
#endif
    [FullInspector.InspectorMargin(12)]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(7)]
    [FullInspector.InspectorComment(FullInspector.CommentType.Info, "Магазин распространения:")]
#endif
    public MageAppAndroidStore androidStore = MageAppAndroidStore.Google_play;

    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppType, bool> _splitBinary;
    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private Dictionary<MageAppType, bool> _usePatchOBB;

    [FullInspector.InspectorMargin(12)]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorDivider]
    [FullInspector.InspectorHeader("Application ID:")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorIndent]
    [FullInspector.InspectorTooltip("App ID приложения используется при поиске в AppStore, etc.")]
#endif
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.11)]
#endif
    public string AppId
    {
      get { return BundleIdentifier; }
      private set
      {
        if (_appIds == null)
        {
          _appIds = new Dictionary<MageAppType, string>();
        }
        _appIds.SafeSet(_activeAppType, value);
      }
    }

  public string AppUrlScheme
  {
      get { return AppId; }
    }


#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "App ID полной версии приложения!")]
    [FullInspector.InspectorMargin(12)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(3.2)]
#endif
    [FullInspector.InspectorIndent]
    [FullInspector.InspectorTooltip("Используется в Lite версии: GetFullVersion, etc.!")]
    public string FullVersionAppId
    {
      get { return ActiveAppType == MageAppType.Single ? GetBundleIdentifier(MageAppType.Single) : GetBundleIdentifier(MageAppType.Full); }
      private set { }
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorComment(FullInspector.CommentType.Warning, "App ID лайт версии приложения!")]
    [FullInspector.InspectorMargin(12)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(3.21)]
#endif
    [FullInspector.InspectorIndent]
    public string LiteVersionAppId
    {
      get { return ActiveAppType == MageAppType.Single ? GetBundleIdentifier(MageAppType.Single) : GetBundleIdentifier(MageAppType.Lite); }
      private set { }
    }

    public string GetFullVersionUri()
    {
      var result = "market://details?id=" + FullVersionAppId;
      return result;
    }

    public string GetUriInStore(string appId = null)
    {
      if (string.IsNullOrEmpty(appId)) appId = AppId;
      var result = "market://details?id=" + appId;
      return result;
    }

    private string _fullVersionAppUrlScheme = string.Empty;
    [FullInspector.NotSerialized]
    public string FullVersionAppUrlScheme
    {
      get {
        if (string.IsNullOrEmpty(_fullVersionAppUrlScheme))
        {
          _fullVersionAppUrlScheme = FullVersionAppId;
        }
        return _fullVersionAppUrlScheme; }
    }
    public string GetFullVersionAppUrl()
    {
      return FullVersionAppUrlScheme;
    }

    /// <summary>
    /// Uri to developer's applications
    /// </summary>
    /// <returns>Uri</returns>
    public string GetAppsDevUri()
    {
      return "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1.1)]
    [FullInspector.ShowInInspector]
#endif
    public string CompanyName { get { return defaultCompanyName; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1.11)]
    [FullInspector.ShowInInspector]
#endif
    public string ProductName
    {
      get
      {
        if (_productNames == null)
        {
          _productNames = new Dictionary<MageAppType, string>();
        }
        return _productNames.SafeGet(_activeAppType, defaultProductName);
      }
      set
      {
        if (_productNames == null)
        {
          _productNames = new Dictionary<MageAppType, string>();
        }
        _productNames.SafeSet(_activeAppType, value);
      }
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(0.1)]
#endif
    [UnityEngine.SerializeField]
    [FullInspector.InspectorHidePrimary]
    private MageAppType _activeAppType = MageAppType.Full;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1.21)]
    [FullInspector.InspectorMargin(12)]
    [FullInspector.ShowInInspector]
#endif
    public MageAppType ActiveAppType
    {
      get { return _activeAppType; }
      set { _activeAppType = value; _fullVersionAppUrlScheme = string.Empty; }
    }
    public string ActiveAppTypeStr
    {
      get
      {
        return System.Enum.GetName(typeof(MageAppType), _activeAppType);
      }
    }

    System.Version GetVersion(string ver)
    {
      Version result = new Version(1, 0, 0, 1);

      if (Regex.IsMatch(ver, bundleVersionPattern))
      {
        Match match = Regex.Match(ver, bundleVersionPattern);
        try
        {
          var apiVersion = new Version(match.Groups[0].Value);
          var major = apiVersion.Major < 0 ? 1 : apiVersion.Major;
          var minor = apiVersion.Minor < 0 ? 0 : apiVersion.Minor;
          var build = apiVersion.Build < 0 ? 0 : apiVersion.Build;
          var rev = apiVersion.Revision < 0 ? 0 : apiVersion.Revision;
          result = new Version(major, minor, build, rev);
        }
        catch { }
      }
      return result;
    }


    private int GetBundleCode(Version version)
    {
      return ((1000 * ((1000 * version.Major) + (100 * version.Minor) + version.Build)) + version.Revision);
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(1.31)]
    [FullInspector.ShowInInspector]
#endif
    public string BundleVersion
    {
      get
      {
        if (_bundleVersions == null)
        {
          _bundleVersions = new Dictionary<MageAppType, string>();
        }
        return _bundleVersions.SafeGet(_activeAppType, "1.0.0.0");
      }
      private set
      {
        if (_bundleVersions == null)
        {
          _bundleVersions = new Dictionary<MageAppType, string>();
        }
        _bundleVersions.SafeSet(_activeAppType, value);
      }
    }

    public void UpdateBuildVersion(string newVersion, bool updatePlayerSetings = true)
    {
      BundleVersion = newVersion;
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(2.11)]
    [FullInspector.InspectorMargin(12)]
    [FullInspector.InspectorDivider]
    [FullInspector.ShowInInspector]
#endif
    public MageAppCategory ProductCategory
    {
      get { return _productCategory; }
      set { _productCategory = value; }
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorMargin(8)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(3.31)]
    [FullInspector.InspectorDivider]
#endif
    public string ShortBundleId
    {
      get
      {
        if (_shortBundleIds == null)
        {
          _shortBundleIds = new Dictionary<MageAppType, string>();
        }
        return _shortBundleIds.SafeGet(_activeAppType, defaultProductName);
      }
      private set
      {
        if (_shortBundleIds == null)
        {
          _shortBundleIds = new Dictionary<MageAppType, string>();
        }
        _shortBundleIds.SafeSet(_activeAppType, value);
      }
    }

    public string FullVersionShortBundleId {
      get {
        if (_shortBundleIds == null)
        {
          _shortBundleIds = new Dictionary<MageAppType, string>();
        }
        if (ActiveAppType == MageAppType.Single)
        {
          return _shortBundleIds.SafeGet(_activeAppType, defaultProductName);
        }
        return _shortBundleIds.SafeGet(MageAppType.Full, defaultProductName);
      }
    }
    public string LiteVersionShortBundleId {
      get {
        if (_shortBundleIds == null) { 
          _shortBundleIds = new Dictionary<MageAppType, string>();
        }
        return _shortBundleIds.SafeGet(MageAppType.Lite, defaultProductName);
      }
    }

    public bool IsCurrentAppProduct(string shortBundleId) {
      if (_shortBundleIds == null)
      {
        _shortBundleIds = new Dictionary<MageAppType, string>();
      }
      
      string id;
      
      id = _shortBundleIds.SafeGet(MageAppType.Lite, defaultProductName);
      if (id == shortBundleId)
      {
        return true;
      }
      id = _shortBundleIds.SafeGet(MageAppType.Full, defaultProductName);
      if (id == shortBundleId)
      {
        return true;
      }
      id = _shortBundleIds.SafeGet(MageAppType.Single, defaultProductName);
      if (id == shortBundleId)
      {
        return true;
      }
      return false;
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorOrder(3.351)]
#endif
    public Dictionary<RuntimePlatform, string> prefixBundleId
    {
      get
      {
        if (_prefixBundleId == null)
        {
          _prefixBundleId = new Dictionary<RuntimePlatform, string>();
        }
        if (_prefixBundleId.Count < 1)
        {
          _prefixBundleId = new Dictionary<RuntimePlatform, string>() {
            {RuntimePlatform.Android, defaultSuffixBundleId}
          };
        }
        return _prefixBundleId;
      }
      private set
      {
        this._prefixBundleId = value;
      }
    }

    public string GetSafePrefixBundleId()
    {
      var currentPlatform = Application.platform;
      if (prefixBundleId.ContainsKey(currentPlatform))
      {
        return _prefixBundleId[currentPlatform];
      }
      else if (_prefixBundleId.ContainsKey(RuntimePlatform.Android))
      {
        return _prefixBundleId[RuntimePlatform.Android];
      }

      return defaultSuffixBundleId;
    }

    public string GetSafeLowerPrefixBundleId()
    {
      return GetSafePrefixBundleId().ToLowerInvariant();
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(3.4)]
#endif
    [FullInspector.InspectorIndent]
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorMargin(12)]
    [FullInspector.InspectorHeader("Application Bundle Identifier:")]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorTooltip("!C BundleIdentifier = GetSafePrefixBundleId() + ShortBundleId")]
    [FullInspector.InspectorDivider]
#endif
    public string BundleIdentifier
    {
      get
      {
        string shortBundleId = ShortBundleId;
        if (string.IsNullOrEmpty(shortBundleId))
        {
          shortBundleId = GetSafePrefixBundleId() + ".*";
        }
        else
        {
          shortBundleId = GetSafePrefixBundleId() + "." + shortBundleId;
        }
        return shortBundleId;
      }
    }

    public string GetBundleIdentifier(MageAppType appType)
    {
      if (_shortBundleIds == null)
      {
        return GetSafePrefixBundleId() + ".*";
      }
      var bundleId = _shortBundleIds.SafeGet(appType, string.Empty);
      if (string.IsNullOrEmpty(bundleId))
      {
        return GetSafePrefixBundleId() + ".*";
      }
      return GetSafePrefixBundleId() + "." + bundleId;
    }

    [UnityEngine.SerializeField]
    [FullInspector.InspectorOrder(5)]
    [FullInspector.InspectorHidePrimary]
    private bool _disableAnalytics = true;
#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorComment(FullInspector.CommentType.Info, "Отключение Unity Analytics")]
    [FullInspector.InspectorHeader("Unity Analytics 5.2+")]
    [FullInspector.InspectorMargin(12)]
    [FullInspector.InspectorOrder(5.01)]
    [FullInspector.InspectorDivider]
#endif
    public bool DisableAnalytics
    {
      get { return _disableAnalytics; }
      set { _disableAnalytics = value; }
    }

    public bool isAndroid { get { return true; } }
    public bool isAndroidOBB { get { return false; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorHeader("APK Expansion")]
    [FullInspector.InspectorMargin(10)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorShowIf("isAndroid")]
    [FullInspector.InspectorOrder(7.2)]
#endif
    public bool SplitApplicationBinary
    {
      get
      {
        if (_splitBinary == null)
        {
          _splitBinary = new Dictionary<MageAppType, bool>()
          {
            {MageAppType.Full,false},
            {MageAppType.Lite,false},
            {MageAppType.Single,false}
          };
        }
        bool result = _splitBinary.SafeGet(_activeAppType, false);
        return result;
      }
      set
      {
        if (_splitBinary == null)
        {
          _splitBinary = new Dictionary<MageAppType, bool>() {
            {MageAppType.Full,false},
            {MageAppType.Lite,false},
            {MageAppType.Single,false}
          };
        }
        _splitBinary.SafeSet(_activeAppType, value);
      }
    }

#if UNITY_INSPECTOR || UNITY_EDITOR
    [FullInspector.InspectorOrder(7.21)]
    [FullInspector.ShowInInspector]
    [FullInspector.InspectorShowIf("isAndroidOBB")]
#endif
    public bool usePatchOBB
    {
      get
      {
        if (_usePatchOBB == null)
        {
          _usePatchOBB = new Dictionary<MageAppType, bool>()
        {
            {MageAppType.Full,false},
            {MageAppType.Lite,false},
            {MageAppType.Single,false}
        };
        }
        var result = _usePatchOBB.SafeGet(_activeAppType, false);
        return result && SplitApplicationBinary;
      }
      set
      {
        if (_usePatchOBB == null)
        {
          _usePatchOBB = new Dictionary<MageAppType, bool>() {
            {MageAppType.Full,false},
            {MageAppType.Lite,false},
            {MageAppType.Single,false}
        };
        }
        _usePatchOBB.SafeSet(_activeAppType, value);
      }
    }
  }

  [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorOrder(48.01)]
#endif
  [UnityEngine.SerializeField]
  private bool _useInputMT;
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorTooltip("для поддержки старых проектов без мультитач")]
  [FullInspector.InspectorDivider]
  [FullInspector.InspectorMargin(16)]
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorOrder(48.02)]
  [FullInspector.InspectorCategory("Main")]
  [FullInspector.InspectorHeader("Multi Touch")]
#endif
  public bool useInputMT { get { return _useInputMT; } private set { _useInputMT = value; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorHeader("Параметры Application")]
  [FullInspector.InspectorOrder(1)]
  [FullInspector.InspectorCategory("Main")]
  [FullInspector.InspectorMargin(16)]
  [FullInspector.ShowInInspector]
#endif
  public AppInformation appInfo;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorCategory("DLC")]
  [FullInspector.InspectorHeader("Параметры загружаемого контента (DLC)")]
  [FullInspector.InspectorOrder(10)]
  [FullInspector.InspectorMargin(20)]
  [FullInspector.ShowInInspector]
#endif
  public DLCSettings DLC;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorCategory("DLC")]
  [FullInspector.InspectorHeader("Параметры конфигурации cross-promotion (CP)")]
  [FullInspector.InspectorOrder(10.1)]
  [FullInspector.InspectorMargin(20)]
  [FullInspector.ShowInInspector]
#endif
  public CPSettings CP;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorHeader("Параметры конфигурации InApp")]
  [FullInspector.InspectorCategory("IAP")]
  [FullInspector.InspectorOrder(25)]
  [FullInspector.InspectorMargin(20)]
#endif
  public IAPSettings IAP;

  [UnityEngine.SerializeField]
  [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorKeyWidth(0.1f)]
#endif
  private Dictionary<MageAppType, PNSSettings> _PNSList;
  public PNSSettings PNS
  {
    get
    {
      if (_PNSList == null)
      {
        _PNSList = new Dictionary<MageAppType, PNSSettings>()
                        {
                            { MageAppType.Full, new PNSSettings()},
                            { MageAppType.Lite, new PNSSettings()}
                        };
      }
      var activeAppType = appInfo.ActiveAppType;
      if (!_PNSList.ContainsKey(activeAppType))
      {
        _PNSList.Add(activeAppType, new PNSSettings());
      }
      return _PNSList[activeAppType];
    }
  }
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorMargin(20)]
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorOrder(20)]
  [FullInspector.InspectorCategory("ACS")]
  [FullInspector.InspectorKeyWidth(0.1f)]
  [FullInspector.InspectorHeader("Push Notification Service (PNS)")]
#endif
  public Dictionary<MageAppType, PNSSettings> PNSList
  {
    get
    {
      if (_PNSList == null)
      {
        _PNSList = new Dictionary<MageAppType, PNSSettings>()
                        {
                            { MageAppType.Full, new PNSSettings()},
                            { MageAppType.Lite, new PNSSettings()}
                        };
      }
      return _PNSList;
    }
    set
    {
      if (value == null)
      {
        if (_PNSList == null)
        {
          _PNSList = new Dictionary<MageAppType, PNSSettings>()
                        {
                            { MageAppType.Full, new PNSSettings()},
                            { MageAppType.Lite, new PNSSettings()}
                        };
        }
      }
      else
      {
        this._PNSList = value;
      }
    }
  }

  [UnityEngine.SerializeField]
  [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorOrder(20.01)]
#endif
  private bool _pnsTestMode;

  [UnityEngine.SerializeField]
  [FullInspector.InspectorHidePrimary]
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorKeyWidth(0.1f)]
#endif
  private Dictionary<RuntimePlatform, Dictionary<string, AppDomainSettings>> _appDomains;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorCategory("ACS")]
  [FullInspector.InspectorOrder(20.2)]
  [FullInspector.InspectorTooltip("При выходе из фона обновлять статус AppLinks")]
  [FullInspector.ShowInInspector]
#endif
  public bool refreshAppLinksInResume = true;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorOrder(20.02)]
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorCategory("ACS")]
  [FullInspector.InspectorMargin(6)]
#endif
  public bool PNSTestMode { get { return _pnsTestMode; } private set { _pnsTestMode = value; } }

  /// <summary>
  /// Настройка AppLink  активной платформы
  /// </summary>
#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorMargin(20)]
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorOrder(20.1)]
  [FullInspector.InspectorCategory("ACS")]
  [FullInspector.InspectorKeyWidth(0.1f)]
  [FullInspector.InspectorHeader("AppLinks для AppDomain активной платформы исполнения")]
#endif
  public Dictionary<string, AppDomainSettings> ActiveAppDomain
  {
    get
    {
      if (_appDomains == null)
      {
        _appDomains = new Dictionary<RuntimePlatform, Dictionary<string, AppDomainSettings>>();
      }
      if (_appDomains.Count < 1)
      {
        _appDomains.Add(RuntimePlatform.Android, new Dictionary<string, AppDomainSettings>());
      }
      return _appDomains.SafeGet(RuntimePlatform.Android, new Dictionary<string, AppDomainSettings>());
    }
    set
    {
      if (_appDomains == null)
      {
        _appDomains = new Dictionary<RuntimePlatform, Dictionary<string, AppDomainSettings>>();
      }
      if (value != null)
      {
        _appDomains.SafeSet(RuntimePlatform.Android, value);
      }
    }
  }

  private static AppSettings _instance;

  public static AppSettings Instance
  {
    get
    {
      try
      {
        if (_instance == null)
        {
          _instance = MgCommonUtils.CreateFromResources<AppSettings>(subPath, assetName, ".asset");
        }
      }
      catch { _instance = AppSettings.CreateInstance<AppSettings>(); }
      return _instance;
    }
  }

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorOrder(30)]
  [FullInspector.InspectorCategory("UI")]
  [FullInspector.InspectorHeader("Параметры UI: язык, Resources, UIView")]
  [FullInspector.InspectorMargin(20)]
  [FullInspector.ShowInInspector]
#endif
  public UISettings UI;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorTooltip("Параметры конфигурации сцен")]
  [FullInspector.InspectorHeader("Конфигурация сцен")]
  [FullInspector.InspectorOrder(50)]
  [FullInspector.InspectorDivider]
  [FullInspector.InspectorMargin(20)]
  [FullInspector.InspectorCategory("Scene")]
#endif
  public SceneSettings Scene;

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorOrder(49)]
  [FullInspector.InspectorCategory("DLC")]
  [FullInspector.InspectorCategory("ACS")]
  [FullInspector.InspectorCategory("Main")]
  [FullInspector.InspectorDivider]
  [FullInspector.InspectorMargin(16)]
  [FullInspector.InspectorHeader("Active Runtime Platform")]
  [FullInspector.ShowInInspector]
#endif
  public RuntimePlatform ActivePlatform { get { return RuntimePlatform.Android; } }

#if UNITY_INSPECTOR || UNITY_EDITOR
  [FullInspector.InspectorCategory("UI")]
  [FullInspector.InspectorMargin(20)]
  [FullInspector.ShowInInspector]
  [FullInspector.InspectorHeader("Параметры Effects: fading")]
  [FullInspector.InspectorOrder(30.1)]
#endif
  public EffectSettings Effect;
}
