/*
 * Handles the Escape key for the UI. While a view is open, CloseView finds that view's object by
 * name and triggers its close button. Otherwise Escape triggers the exit view on this object, then
 * hides the first active object in CloseWhenPressEsc, or, when allowed, shows the OpenWhenPressEsc
 * objects. After a successful close, Escape is ignored until the closed object is gone or one
 * second has passed.
 */
using UnityEngine;

public class UIViewRecognizer : MonoBehaviour {
    public string cpUIViewName = "CPUIViewControl_P";
    public string pgUIViewName = "parentalGateUIView_P(Clone)";
    public string settingsUIViewName = "SettingsUIView_P(Clone)";
    public string buyFullUIViewName = "GetFullUIView_P(Clone)";
    public string helpUIViewName = "ExitUIView_P(Clone)";
    public GameObject[] CloseWhenPressEsc;
    public bool CanOpenExit = false;
    public GameObject[] OpenWhenPressEsc;

    AppState _appState = null;
    bool _destroyingView = false;
    GameObject _obj = null;
    OpenUIView _exitView = null;
    float _timeClose = 0;

    void CloseView()
    {
        _destroyingView = false;
        // UIViewMode is a flag set, and the cross-promotion flag wins over every other mode.
        if ((_appState.UIViewMode & MageAppUIViewMode.CrossPromotionView) == MageAppUIViewMode.CrossPromotionView)
        {
            _obj = GameObject.Find(cpUIViewName);
            if (_obj != null)
            {
                CPUIViewClose _v = _obj.GetComponentInChildren<CPUIViewClose>();
                // When the view or its button is missing, the method returns before the click
                // sound and the wait.
                if (_v == null)
                    return;

                // Calls the close button's DoTouch by name through Invoke, as a press would.
                _v.Invoke("DoTouch", 0);
            }
        }
        else
        {
            string _name = string.Empty;
            if ((_appState.UIViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView)
            {
                _name = pgUIViewName;
            }
            else
            {
                // Below the parental gate, only an exact single mode matches; any other value
                // returns without sound or wait.
                switch (_appState.UIViewMode)
                {
                    case MageAppUIViewMode.SettingsView:
                        _name = settingsUIViewName;
                        break;
                    case MageAppUIViewMode.HelpView:
                        _name = helpUIViewName;
                        break;
                    case MageAppUIViewMode.BuyFullVersionView:
                        _name = buyFullUIViewName;
                        break;
                    default:
                        return;
                }
            }
            _obj = GameObject.Find(_name);
            if (_obj != null)
            {
                CloseUIView _v = _obj.GetComponentInChildren<CloseUIView>();
                if (_v == null)
                    return;

                _v.Invoke("DoTouch", 0);
            }
        }

        // The wait starts only after a close was triggered.
        MgAudioHelper.Click(1.0f);
        _destroyingView = true;
        _timeClose = Time.time;
    }

	void OnCloseUIView (MageAppUIViewMode mode)
	{

	}	

	void OnBreakCloseUIView (MageAppUIViewMode mode)
	{

	}	

	void Awake () {

	}
	
	void Start () {
        _appState = GlobalSingletonBehaviourStd<AppState>.Instance;
        _exitView = this.GetComponent<OpenUIView>();
    }

	void Update () {
        if (_destroyingView)
        {
            // The wait ends once the found object is destroyed or after one second, whichever
            // comes first.
            if (_obj == null || (Time.time - _timeClose) > 1.0f)
            {
                _destroyingView = false;
                _obj = null;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (_appState.UIViewMode != MageAppUIViewMode.None)
                {
                    // Escape is ignored while any button touch is still in progress.
                    if (ButtonWidget.countTouchInProcess <= 0)
                        CloseView();
                }
                else
                {
                    if (_exitView != null)
                    {
                        MgAudioHelper.Click(1.0f);
                        _exitView.Invoke("DoTouch", 0);
                    }

                    for (int i = 0; i < CloseWhenPressEsc.Length; i++)
                    {
                        // Hides only the first active entry per press, and that press stops before
                        // the exit options.
                        if (CloseWhenPressEsc[i] != null && CloseWhenPressEsc[i].activeSelf)
                        {
                            CloseWhenPressEsc[i].SetActive(false);

                            return;
                        }
                    }

                    // OpenWhenPressEsc is shown only when CanOpenExit is set and nothing was
                    // hidden by this press.
                    if (!CanOpenExit)
                        return;
                    for (int i = 0; i < OpenWhenPressEsc.Length; i++)
                    {
                        if (OpenWhenPressEsc[i] != null)
                        {
                            OpenWhenPressEsc[i].SetActive(true);
                        }
                    }
                }
            }
        }
	}

    void OnDestroy()
    {
        _appState = null;
        _exitView = null;
        _obj = null;
    }
}
