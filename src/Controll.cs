/*
 * Runs a horizontal page carousel over the child objects of this object, showing one page at a
 * time, with drag, swipe and programmatic page changes. Awake collects the pages and creates a
 * fakeParent child. The current page and its neighbours are reparented under fakeParent, 1500
 * units apart, so moving that one object slides all three. A state machine in Update, fed by the
 * OnMouseDownMT and OnMouseUpMT touch messages, moves fakeParent; once it has travelled far
 * enough, it changes the selection and rebuilds the trio. Selected is one-based and _selected
 * zero-based, PreInit must run before Init, and every page change sends _eventNewSelect to the
 * PlayMaker FSM.
 */
using UnityEngine;

/// <summary>
/// Controller wich control all available Words in RealParents
/// </summary>
public class Controll : MonoBehaviour
{

    #region data
    /// <summary>
    /// Current carousel mode. In none, Update and both touch handlers do nothing until Init sets
    /// another state.
    /// </summary>
    public State _state;

    /// <summary>
    /// Selected item
    /// </summary>
    public int Selected;

    /// <summary>
    /// Selected object in previous screen
    /// </summary>
    public int _selected;

    /// <summary>
    /// Receives the begin-drag, end-drag and new-selection events named in the settings below.
    /// </summary>
    public PlayMakerFSM _eventTarget;

    #region settings
    public string _eventNewSelect;
    public float _moveSpeed;
    /// <summary>
    /// Factor that turns the last finger speed into slide speed after a swipe; the result is kept
    /// between _moveSpeed and 4000.
    /// </summary>
    public float _moveSpeedCC;
    /// <summary>
    /// Per-frame Lerp fraction used for the last 100 units of a spring-back.
    /// </summary>
    public float _lerps;
    /// <summary>
    /// In the Lite app type, Awake destroys the children named with numbers from this value plus
    /// one up to the child count.
    /// </summary>
    public int _NumPageInLite = 7;
    public bool _swipeEnable;
    /// <summary>
    /// Finger speed, in screen pixels per second, that a release must exceed to count as a swipe
    /// rather than a slow drag.
    /// </summary>
    public float _minSwipeSpeed;
    public string _Begin_dragg_event, _End_dragg_event;
    #endregion settings

    //UI
    public GameObject _L;
    public GameObject _C;
    public GameObject _R;
    /// <summary>
    /// Moving container for the current page and its neighbours; it is a child of this object but
    /// not one of the pages.
    /// </summary>
    GameObject _fakeParent;
    /// <summary>
    /// Slide direction in the move and constmove states: 1 moves pages right towards the previous
    /// page, -1 moves them left towards the next page, and 0 means no slide.
    /// </summary>
    int _dirrection;
    /// <summary>
    /// World-x distance between the page and the finger at touch-down, kept during the drag so the
    /// page does not jump to the finger.
    /// </summary>
    float _offset;
    /// <summary>
    /// Horizontal finger speed of the last drag frame, in pixels per second; its sign gives the
    /// swipe direction.
    /// </summary>
    float _lastSpeed;
    /// <summary>
    /// Pages in child order as they stand after Awake; indices match _selected.
    /// </summary>
    GameObject[] _all;
    int _max;
    /// <summary>
    /// In the move state, true springs fakeParent back to this object's x, and false slides it on
    /// towards a page change.
    /// </summary>
    bool _moveTo0;
    /// <summary>
    /// Set by SetNew and consumed in the wait state, which then animates to Selected.
    /// </summary>
    bool _customSelect;
    GameObject _realParent;
    Vector3 _temp_pos;


    #endregion data

    void Awake()
    {
        _realParent = gameObject;
        _state = State.none;
        _max = _realParent.transform.childCount;
        // In the Lite app type, extra pages are removed before the page list is built.
        if (AppSettings.Instance.appInfo.ActiveAppType == MageAppType.Lite)
        {
            GameObject o = null;
            for (int i = _NumPageInLite + 1; i <= _max; i++)
            {
                o = transform.FindChild(i.ToString()).gameObject;
                if (o != null)
                {
                    // Destroy only takes effect at the end of the frame, so the page is unparented
                    // first; this drops it from childCount at once, in time for the recount below.
                    o.transform.parent = null;
                    Destroy(o);
                    o = null;
                }
            }
        }
        _max = _realParent.transform.childCount;
        _all = new GameObject [_max];
        for (int i = 0; i < _max; i++)
        {
            _all[i] = _realParent.transform.GetChild(i).gameObject;
        }
        // Created after _all is filled, so fakeParent never appears in the page list.
        _fakeParent = new GameObject("fakeParent");
        _fakeParent.transform.parent = _realParent.transform;
    }

    /// <summary>
    /// Shows only the page named by Selected, under fakeParent and without neighbours, and records
    /// it in _selected. Init later compares Selected with this value to see whether the selection
    /// changed in between.
    /// </summary>
    public void PreInit()
    {
        _selected = Selected - 1;
        _L = null;
        _C = null;
        _R = null;

        _C = _all [_selected];
        _C.SetActive (true);
        // Placing fakeParent on the page before reparenting gives the page a zero local offset, so
        // fakeParent's x is the page's x.
        _fakeParent.transform.position = _C.transform.position;
        _C.transform.parent = _fakeParent.transform;
        _state = State.none;
    }

    public void Init()
    {
        // If Selected changed since PreInit, slide to the new page instead of rebuilding in place;
        // SpecialUpdateFackeParent sets the state itself.
        if (_selected != Selected - 1)
        {
            Debug.Log ("Start with SpecialUpdateFackeParent");
            SpecialUpdateFackeParent();
            Debug.Log (string.Empty);
        } else
        {
            UpdateFackeParent();
            _state = State.wait;
        }
    }

    /// <summary>
    /// Hides a neighbour that lies more than 1300 units from this object's x, then freezes the
    /// carousel by entering none.
    /// </summary>
    public void Stop()
    {
        if (_L != null)
        {
            if (_L.transform.position.x < _realParent.transform.position.x - 1300f)
            {
                _L.SetActive (false);
            }
        }
        if (_R != null)
        {
            if (_R.transform.position.x > _realParent.transform.position.x + 1300f)
            {
                _R.SetActive (false);
            }
        }
        _state = State.none;
    }

    /// <summary>
    /// Asks for an animated jump to the current Selected value; it only takes effect once Update
    /// sees the wait state.
    /// </summary>
    public void SetNew()
    {
        _customSelect = true;
    }


    //In runTime update creating
    void UpdateFackeParent()
    {
        // Reparenting removes the child from fakeParent at once, so taking child 0 each time
        // empties it; every page returned is hidden.
        while (_fakeParent.transform.childCount > 0)
        {
            GameObject g = _fakeParent.transform.GetChild (0).gameObject;
            g.transform.parent = _realParent.transform;
            g.SetActive (false);
        }
        _C = null;
        _L = null;
        _R = null;
        _C = _all [_selected];
        _C.SetActive (true);

        // The first page gets no left neighbour and the last page no right one.
        if (_selected > 0)
            _L = _all [_selected - 1];

        if (_selected < _max - 1)
            _R = _all [_selected + 1];

        _fakeParent.transform.position = _C.transform.position;
        _C.transform.parent = _fakeParent.transform;

        if (null != _L)
        {
            // Neighbours sit 1500 units either side of the centre page. This is the distance
            // constmove travels, and move nearly reaches it before a page change.
            _L.transform.position = _C.transform.position + new Vector3 (-1500f, 0, 0);
            _L.SetActive (true);
            _L.transform.parent = _fakeParent.transform;
        }
        if (null != _R)
        {
            _R.transform.position = _C.transform.position + new Vector3 (1500f, 0, 0);
            _R.SetActive (true);
            _R.transform.parent = _fakeParent.transform;
        }
    }

    //function calling
    void SpecialUpdateFackeParent()
    {
        _customSelect = false;
        // A lower target page replaces the left neighbour and slides in from the left. Example:
        // from _selected 4 to Selected 2, index 1 is placed 1500 units left of the centre and
        // fakeParent moves right until constmove finishes the change.
        if (Selected - 1 < _selected)
        {
            if (_L != null)
            {
                // The old neighbour goes back under this object, hidden, so it does not travel
                // with fakeParent.
                _L.transform.parent = _realParent.transform;
                _L.SetActive (false);
            }
            _L = _all [Selected - 1];
            _L.transform.parent = _fakeParent.transform;
            _L.transform.position = _C.transform.position + new Vector3 (-1500f, 0, 0);
            _L.SetActive (true);
            _dirrection = 1;
            _state = State.constmove;
            // _selected is updated at once; the UpdateFackeParent call that ends constmove then
            // builds the trio around the new page.
            _selected = Selected - 1;
        } else
            if (Selected - 1 > _selected)
        {
            // A higher target mirrors the case above on the right side, with direction -1.
            if (_R != null)
            {
                _R.transform.parent = _realParent.transform;
                _R.SetActive (false);
            }
            _R = _all [Selected - 1];
            _R.transform.parent = _fakeParent.transform;
            _R.transform.position = _C.transform.position + new Vector3 (1500f, 0, 0);
            _R.SetActive (true);
            _dirrection = -1;
            _state = State.constmove;
            _selected = Selected - 1;
        } else
        {
            // Same page: rebuild in place and spring back to centre.
            UpdateFackeParent();
            _moveTo0 = true;
            _state = State.move;
        }
    }

    /// <summary>
    /// Ends a drag. A fast swipe picks the page by its direction, otherwise the distance dragged
    /// decides; both paths enter move.
    /// </summary>
    void OnMouseUpMT()
    {
        switch (_state)
        {
            case State.drag:
                _eventTarget.SendEvent (_End_dragg_event);
                #region dragg_moving
                // Fast swipe left goes to the next page. It springs back instead if fakeParent
                // sits right of centre (the finger reversed) or if this is the last page.
                if (_lastSpeed < -_minSwipeSpeed)
                {
                    if (_fakeParent.transform.position.x > _realParent.transform.position.x)
                    {
                        _moveTo0 = true;
                        _dirrection = 0;
                    } else
                    {
                        if (_selected != _max - 1)
                        {
                            _dirrection = -1;
                            _moveTo0 = false;
                        } else
                        {
                            _moveTo0 = true;
                            _dirrection = 0;
                        }
                    }
                    _state = State.move;
                    return;
                }
                // Fast swipe right mirrors this towards the previous page and springs back on the
                // first page.
                if (_lastSpeed > _minSwipeSpeed)
                {
                    if (_fakeParent.transform.position.x < _realParent.transform.position.x)
                    {
                        _moveTo0 = true;
                        _dirrection = 0;
                    } else
                    {
                        if (_selected != 0)
                        {
                            _dirrection = 1;
                            _moveTo0 = false;
                        } else
                        {
                            _moveTo0 = true;
                            _dirrection = 0;
                        }
                    }
                    _state = State.move;
                    return;
                }
                #endregion dragg_moving
                // Slow release: past 750 units, half the page spacing, the page slides on.
                // Example: dx 800 gives direction 1 and the previous page, while dx -300 springs
                // back.
                float dx = _fakeParent.transform.position.x - _realParent.transform.position.x;
                if (dx > 750f)
                {
                    _dirrection = 1;
                    _state = State.move;
                    _moveTo0 = false;
                    return;
                }
                if (dx < -750f)
                {
                    _dirrection = -1;
                    _state = State.move;
                    _moveTo0 = false;
                    return;
                }
                _dirrection = 0;
                _state = State.move;
                _moveTo0 = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts a drag from wait, or catches a page while it is moving; none, drag and constmove
    /// ignore the touch.
    /// </summary>
    void OnMouseDownMT()
    {
        if (!_swipeEnable)
            return;
        switch (_state)
        {
            case State.none:
                break;
            case State.wait:
                if (!InputMT.isTouch)
                    return;
                // Rebuild so the centre page and both neighbours are under fakeParent at their
                // spacing before it follows the finger.
                UpdateFackeParent();
                _offset = _C.transform.position.x - Camera.main.ScreenToWorldPoint(InputMT.mousePosition).x;
                #region определение
                _eventTarget.SendEvent(_Begin_dragg_event);
                _state = State.drag;
                #endregion определение
                #region settings
                break;
                #endregion settings
            case State.drag:
                break;
            case State.move:
                if (!InputMT.isTouch)
                    return;
                // The offset's side decides the page, as it does past 1400 below; a spring-back
                // has no direction of its own.
                if (_fakeParent.transform.position.x < _realParent.transform.position.x)
                {
                    // Past 750 units the page change is committed before the drag starts, so the
                    // new centre is the page mostly in view; left of centre, that is the next
                    // page.
                    if (Mathf.Abs(_fakeParent.transform.position.x - _realParent.transform.position.x) > 750)
                    {
                        _selected++;
                        UpdateFackeParent();
                        this.Selected = _selected + 1;
                        _eventTarget.SendEvent(_eventNewSelect);
                    }

                }
                else
                {
                    if (Mathf.Abs(_fakeParent.transform.position.x - _realParent.transform.position.x) > 750)
                    {
                        _selected--;
                        UpdateFackeParent();
                        this.Selected = _selected + 1;
                        _eventTarget.SendEvent(_eventNewSelect);
                    }

                }
                // Measured from the centre page, which sits at fakeParent's x whether or not a
                // rebuild happened above.
                _offset = _C.transform.position.x - Camera.main.ScreenToWorldPoint(InputMT.mousePosition).x;
                #region определение
                _eventTarget.SendEvent (_Begin_dragg_event);
                _state = State.drag;
                #endregion определение
                #region settings
                break;
                #endregion settings
            case State.constmove:
                break;
            default:
                break;
        }
    }
    void Update()
    {
        switch (_state)
        {
            case State.none:
                break;
            case State.wait:
                // A pending SetNew is applied only in wait, never in the middle of a drag or
                // slide.
                if (_customSelect)
                {
                    this.SpecialUpdateFackeParent();
                }
                break;
            case State.drag:
                if (!InputMT.isTouch)
                    break;
                Touch t = InputMT.GetTouch();
                // Speed is the pixel delta over the touch's delta time; OnMouseUpMT reads it on
                // release.
                _lastSpeed = t.deltaPosition.x / t.deltaTime;
                _temp_pos = _fakeParent.transform.position;
                // Mathf.Lerp clamps its fraction to 1, so fakeParent is put exactly at the
                // finger's world x plus the grab offset.
                _temp_pos.x = Mathf.Lerp(_temp_pos.x, Camera.main.ScreenToWorldPoint(InputMT.mousePosition).x + _offset, 6.5f);
                // The first page cannot be pulled right past centre and the last cannot be pulled
                // left, as there is no neighbour there.
                if (this._selected == 0)
                {
                    if (_temp_pos.x - _realParent.transform.position.x > 0)
                        _temp_pos.x = _realParent.transform.position.x;
                }
                if (_selected == _max - 1)
                {
                    if (_temp_pos.x - _realParent.transform.position.x < 0)
                        _temp_pos.x = _realParent.transform.position.x;
                }
                _fakeParent.transform.position = _temp_pos;
                break;
            case State.move:
                if (_moveTo0)
                {

                    float dx = _fakeParent.transform.position.x - _realParent.transform.position.x;
                    // Within 5 units, the spring-back snaps to centre and the carousel waits.
                    if (Mathf.Abs(dx) < 5f)
                    {
                        _temp_pos = _fakeParent.transform.position;
                        _temp_pos.x = _realParent.transform.position.x;
                        _fakeParent.transform.position = _temp_pos;
                        _moveTo0 = false;
                        _dirrection = 0;
                        _state = State.wait;

                    } else
                    {
                        _temp_pos = _fakeParent.transform.position;
                        // Farther than 100 units, the parent moves at the constant _moveSpeed;
                        // closer, it eases in by _lerps per frame. Example: dx 300 with _moveSpeed
                        // 1000 closes 1000 units per second until 100 remain.
                        if (Mathf.Abs(dx) > 100)
                        {
                            if (dx < 0)
                                _temp_pos.x += _moveSpeed * Time.deltaTime;
                            else
                                _temp_pos.x -= _moveSpeed * Time.deltaTime;
                        } else
                        {
                            _temp_pos.x = Mathf.Lerp(_temp_pos.x, _realParent.transform.position.x, _lerps);
                        }
                        _fakeParent.transform.position = _temp_pos;
                    }
                } else
                {
                    if (Mathf.Abs(_realParent.transform.position.x - _fakeParent.transform.position.x) < 1400f)
                    {
                        _temp_pos = _fakeParent.transform.position;

                        // Slide speed follows the swipe. Example: _lastSpeed -3000 with
                        // _moveSpeedCC 0.5 gives 1500. A result below _moveSpeed is replaced by
                        // _moveSpeed, and one above 4000 by 4000.
                        float v = Mathf.Abs(_lastSpeed) * _moveSpeedCC;
                        if (v > _moveSpeed)
                        {
                            if (v < 4000)
                            {
                                _temp_pos.x += v * _dirrection * Time.deltaTime;
                            } else
                            {
                                _temp_pos.x += 4000f * _dirrection * Time.deltaTime;
                            }
                        } else
                        {
                            _temp_pos.x += _moveSpeed * _dirrection * Time.deltaTime;
                        }
                        _fakeParent.transform.position = _temp_pos;
                    } else
                    {
                        // At 1400 units the neighbour is nearly centred. An offset to the left
                        // means the right page came in, so _selected rises. The rebuild leaves a
                        // small offset, about 100 units at the threshold, which the spring-back
                        // then closes.
                        _dirrection = 0;
                        _moveTo0 = true;
                        if (_fakeParent.transform.position.x - _realParent.transform.position.x < 0)
                        {
                            _selected++;
                        } else
                        {
                            _selected--;
                        }
                        UpdateFackeParent();
                        this.Selected = _selected + 1;
                        _eventTarget.SendEvent(_eventNewSelect);
                    }
                }
                break;
            case State.constmove:
                _temp_pos = _fakeParent.transform.position;
                _temp_pos.x += _moveSpeed * _dirrection * Time.deltaTime;
                // constmove slides until it is 1500 units, the neighbour spacing, from this
                // object's x. It then snaps to exactly that distance in its direction and rebuilds
                // around the new _selected.
                if (Mathf.Abs(_realParent.transform.position.x - _temp_pos.x) < 1500f)
                {
                    _fakeParent.transform.position = _temp_pos;
                } else
                {
                    _temp_pos.x = _realParent.transform.position.x + 1500f * _dirrection;
                    _fakeParent.transform.position = _temp_pos;
                    _dirrection = 0;
                    _moveTo0 = false;
                    UpdateFackeParent();
                    _state = State.wait;
                }
                break;
        }
    }
    /// <summary>
    /// For debug
    /// </summary>
    void HideOther()
    {
        // Pages are matched by the name of their parent, so any page not under fakeParent is
        // hidden.
        for (int i = 0; i < _all.Length; i++)
        {
            if (_all[i].transform.parent.name != _fakeParent.name)
                _all[i].SetActive(false);
        }
    }
    #region states
    /// <summary>
    /// In none, input is ignored. Wait accepts touches and SetNew, drag follows the finger, move
    /// slides or springs back, and constmove runs a programmatic page change.
    /// </summary>
    public enum State
    {
        none,
        wait,
        drag,
        move,
        constmove
    }
    #endregion
}
