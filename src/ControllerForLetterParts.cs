/*
 * Lets a letter piece be dragged onto a matching slot among its siblings, with a 2D shadow that
 * rises and falls, and shows a help hand when nothing has been touched for a while. While held,
 * the piece is parented to a temporary drag_parent that follows the finger. On release it either
 * glides into the first slot within lockDistance or glides back to its start. A BoolVar on the
 * shared parent blocks other pieces while one is held, and the static helpLock lets only one piece
 * run the help timer. Update drives the drag state and LateUpdate the shadow state, and several
 * transitions wait for the shadow to reach off.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;

using System.Collections.Generic;

public class ControllerForLetterParts : MonoBehaviour
{
    public PlayMakerFSM EventTarget;
    public Shadow2DPlane _sp;
    public Shadow2DCaster _sc;

    public GameObject _target;
    public GameObject _parent;
    public GameObject _realparent;
    public singlestate _state;
    public shadowstate _shadow;
    /// <summary>
    /// Shadow distance at which the rise stops and the shadow state moves to on.
    /// </summary>
    public float _maxsize;

    /// <summary>
    /// Release radius around a slot, compared as a squared distance.
    /// </summary>
    public float lockDistance;
    public GameObject SoundTarget;
    public AudioClip LockSound;
    public AudioClip GoBackSound;
    /// <summary>
    /// Set by StopMoveTheParts; it halts all drag, return and shadow work from then on.
    /// </summary>
    bool off;

    [Header("Help")]
    /// <summary>
    /// Block to show help only once at time
    /// </summary>
    public static bool helpLock = false;
    /// <summary>
    /// Speed of return already selected DragParts back
    /// </summary>
    public float moveBackSpeed = 10f;
    /// <summary>
    /// Shadow moving speed
    /// </summary>
    public float moveUpDownSpeed = 2.4f;

    /// <summary>
    /// Z shift of -20, set in Start and applied while the piece is lifted.
    /// </summary>
    Vector3 Zadd;
    public Vector3 _startpos;
    /// <summary>
    /// Start position with the lift applied; the return glides here before the final snap to
    /// _startpos.
    /// </summary>
    public Vector3 _startposwithZadd;
    Vector3 _endMovePos;


    #region help data

    /// <summary>
    /// MoveEnable control
    /// </summary>
    public BoolVar MoveEnable;

    /// <summary>
    /// calculated position
    /// </summary>
    Vector3 _pos;
    /// <summary>
    /// Reference to corrected space to determine, vhich trans can be affected
    /// </summary>
    List<GameObject> targets;

    #region HelpData
    /// <summary>
    /// id object add at first
    /// </summary>
    public bool helpIsMy;
    /// <summary>
    /// Help script
    /// </summary>
    public MoveTo script;
    /// <summary>
    /// Help hand
    /// </summary>
    public static GameObject hand;
    
    /// <summary>
    /// Inspector mirror of the static helpLock, copied every Update.
    /// </summary>
    public bool GlobalHendIsLocked;
    /// <summary>
    /// Timer to appear help
    /// </summary>
    float timer = 5f;
    /// <summary>
    /// Project position of hand
    /// </summary>
    public Vector3 hand_offset = new Vector3(0f, 0f, -50f);

    /// <summary>
    /// Current timer
    /// </summary>
    public float now;

    #endregion help enddata
    #endregion data
    void Start()
    {
        _state = singlestate.waite;

        // Slots and other pieces are siblings under this parent.
        _realparent = this.transform.parent.gameObject;

        string addtrName = this.name;//"bL";
        addtrName = "S" + addtrName.Substring(1);//"SL"
        int max = _realparent.transform.childCount;

        // Child 0 is never checked as a slot, and the size given here is only an initial capacity.
        targets = new List<GameObject>((max - 1) / 2);
        for (int i = 1; i < max; i++)
        {
            if (_realparent.transform.GetChild(i).gameObject.name == addtrName)
            {
                targets.Add(_realparent.transform.GetChild(i).gameObject);
            }
        }
        if (targets.Count == 0)
        {
            Debug.LogError("No targets '" + addtrName + "'");
        }

        _sp = FindObjectOfType<Shadow2DPlane>();
        _sc = GetComponent<Shadow2DCaster>();
        Zadd = new Vector3(0f, 0f, -20f);
        // The shadow starts flat with shadowstate off, so LateUpdate leaves it alone until a grab.
        _sc.DistanceToPlane = 0f;
        _shadow = shadowstate.off;
        _startpos = transform.position;
        _startposwithZadd = _startpos + Zadd;
        // The BoolVar is shared by every piece under the same parent, which is how one grab blocks
        // the others.
        MoveEnable = _realparent.transform.GetComponent<BoolVar>();

        off = false;
    }
    void OnMouseDownMT()
    {
        // Another piece is being held or is returning.
        if ( MoveEnable.Value == false )
            return;
        // Touching any piece resets the help timer and hides the hand on all siblings.
        _realparent.BroadcastMessage("ClearHelp");

        switch (_state)
        {
            case singlestate.waite:
                this.MoveEnable.Value = false;
                _sc.enabled = true;
                _sc.SetShadowPlane(_sp);
                _sc.DistanceToPlane = 0f;
                _shadow = shadowstate.up;

                if (null == _parent)
                {
                    _parent = new GameObject("drag_parent");
                }

                // drag_parent is placed on the finger at the piece's own depth, and the piece is
                // then parented to it, so the piece keeps its offset from the grab point. The
                // parent is then lifted by Zadd, carrying the piece with it.
                _pos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

                _pos.z = _startpos.z;
                _parent.transform.position = _pos;
                _parent.transform.parent = transform.parent;
                transform.parent = _parent.transform;

                _pos.z = _startposwithZadd.z;
                _parent.transform.position = _pos;

                _state = singlestate.move;
                break;
            case singlestate.goback:
                // Regrabbing a returning piece blocks the others again, as a new drag does.
                this.MoveEnable.Value = false;
                _shadow = shadowstate.up;

                // The piece is detached while drag_parent jumps to the new finger position, so the
                // grab offset is measured from where the piece is now.
                transform.parent = _realparent.transform;
                _pos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

                _pos.z = _startposwithZadd.z;
                _parent.transform.position = _pos;

                transform.parent = _parent.transform;

                _state = singlestate.move;
                break;
            case singlestate.correction:
                break;
            case singlestate.finish:
                break;
            default:
                break;
        }
    }
    void OnMouseUpMT()
    {
        // A release without a drag lowers any shadow left raised.
        if (_state == singlestate.waite)
            _shadow = shadowstate.down;

        if (_state == singlestate.move)
        {
            bool chek = false;
            // Slots are tested in list order and the first within lockDistance wins. The slot's z
            // is replaced by the lifted depth the piece is held at. Example: lockDistance 30
            // accepts a squared distance up to 900.
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i] == null)
                    continue;
                _endMovePos = targets[i].transform.position;
                _endMovePos.z = _startposwithZadd.z;
                float dist = (lockDistance * lockDistance);
                if ((transform.position - _endMovePos).sqrMagnitude <= dist)
                {
                    _target = targets[i];
                    _state = singlestate.correction;
                    this._shadow = shadowstate.down;

                    // Other pieces may be grabbed again while this one settles.
                    this.MoveEnable.Value = true;

                    chek = true;
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(this.LockSound);
                    break;
                }
            }
            if (chek == false)
            {
                // On a miss, the shadow stays up while the piece glides home, and MoveEnable stays
                // false until it arrives.
                _state = singlestate.goback;
                _shadow = shadowstate.on;

                Camera.main.GetComponent<AudioSource>().PlayOneShot(this.GoBackSound);
            }
        }
    }

    void LateUpdate()
    {
        if (off)
            return;

        switch (_shadow)
        {
            case shadowstate.off:
                break;
            case shadowstate.up:
                // The shadow moves 80 times moveUpDownSpeed units per second; example: 2.4 gives
                // 192 units per second.
                if (_sc.DistanceToPlane < _maxsize)
                {
                    _sc.DistanceToPlane += Time.deltaTime * 80f  * moveUpDownSpeed;
                }
                else
                {
                    _shadow = shadowstate.on;
                }
                break;
            case shadowstate.on:
                break;
            case shadowstate.down:
                // Below 2, the shadow is flattened and the caster disabled; the goback and
                // correction states wait for this off state.
                if (_sc.DistanceToPlane > 2f)
                {
                    _sc.DistanceToPlane -= Time.deltaTime * 80f  * moveUpDownSpeed;
                }
                else
                {
                    _sc.DistanceToPlane = 0f;
                    _sc.enabled = false; 
                    _shadow = shadowstate.off;
                }
                break;
        }
    }

    void Update()
    {
        // Copied before the off check, so the mirror stays current even after StopMoveTheParts.
        GlobalHendIsLocked = helpLock;

        if (off)
            return;

        switch (_state)
        {
            case singlestate.move:
                _pos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

                _pos.z = _startposwithZadd.z;
                _parent.transform.position = _pos;

                // Broadcasting on every frame of a drag keeps the help hand hidden and the timers
                // at zero.
                _realparent.BroadcastMessage("ClearHelp");
                break;
            case singlestate.goback:
                // A Lerp by deltaTime times moveBackSpeed covers a fixed share of the remaining
                // distance each frame, so the piece slows as it nears the start.
                transform.position = Vector3.Lerp(transform.position, _startposwithZadd, Time.deltaTime * moveBackSpeed);
                // 220 is a squared distance, about 14.8 units. On the first frame inside it, the
                // shadow starts lowering and other pieces are freed. A later frame, once the
                // shadow is off, snaps the piece home and returns to waite.
                if ((transform.position - _startposwithZadd).sqrMagnitude <= 220f)
                {
                    switch (_shadow)
                    {
                        case shadowstate.off:
                            transform.position = _startpos;
                            transform.parent = _realparent.transform;
                            _state = singlestate.waite;
                            break;
                        case shadowstate.on:
                            _shadow = shadowstate.down;
                            MoveEnable.Value = true;
                            break;
                        default:
                            break;
                    }
                }
                break;
            case singlestate.correction:
                _endMovePos = _target.transform.position;
                _endMovePos.z += Zadd.z;
                // Glides to the slot at the lifted depth; the lock happens only within 5 units and
                // after the shadow has finished lowering.
                transform.position = Vector3.Lerp(transform.position, _endMovePos, Time.deltaTime * 6f);
                if ((transform.position - _endMovePos).sqrMagnitude <= 5 * 5)
                {
                    if (_shadow == shadowstate.off)
                    {
                        _endMovePos = _target.transform.position;
                        // Once destroyed, the slot compares equal to null, which the release loop
                        // skips, and the piece takes the slot's exact position, z included.
                        Destroy(_target);
                        transform.position = _endMovePos;
                        _state = singlestate.finish;
                    }
                }
                break;
            case singlestate.finish:
                // finish is entered only with the shadow off, so the notification runs on the
                // first frame, and disabling the component stops further Update calls.
                transform.parent = _realparent.transform;
                Destroy(_parent);
                this._parent = null;

                if (_shadow == shadowstate.off)
                {
                    _realparent.GetComponent<PlayMakerFSM>().SendEvent("Add");

                    this.GetComponent<ControllerForLetterParts>().enabled = false;

                    
                    helpIsMy = false;
                    helpLock = false;

                    // Disable poligoncolleder
                    PolygonCollider2D p = GetComponent<PolygonCollider2D>();
                    if (p != null)
                        p.enabled = false;

                    
                }
                break;
            case singlestate.waite:
                // Sets block to show help from here
                if (helpLock == false)
                {
                    helpLock = true;
                    helpIsMy = true;
                }
                // Just update timer, if helps block set from this object
                if (helpIsMy)
                {
                    now += Time.deltaTime;
                    if (now >= timer)
                    {
                        if (hand == null) hand = GameObject.Find("HELP_HAND");
                        // Hand
                        hand.transform.position = gameObject.transform.position + hand_offset;
                        hand.SetActive(true);
                        // Starting from -2 makes the next hint wait 7 seconds instead of 5.
                        now = -2f;
                        GameObject target = null;
                        // Take any corresponding point which not null
                        for (int i = 0; i < targets.Count && target == null; target = targets[i], i++) ;
                        script = hand.AddComponent<MoveTo>();
                        // Do move
                        script.Init(hand, gameObject.transform.position + hand_offset,
                            target.transform.position + hand_offset, 1.8f, true);
                        /* 
                         * Because this object destroy in process we hide it special object
                         * 
                         */
                        GameObject ob = new GameObject();
                        // A copy of the piece's mesh and material rides on the hand, 1 unit behind
                        // it in local z. It is destroyed after 1.81 seconds, just after the 1.8
                        // passed to the hand's MoveTo.
                        ob.transform.parent = hand.transform;
                        ob.transform.localPosition = new Vector3(0f, 0f, 1f);
                        ob.AddComponent<MeshRenderer>().material = gameObject.GetComponent<MeshRenderer>().material;
                        ob.AddComponent<MeshFilter>().mesh = GetComponent<MeshFilter>().mesh;
                        Destroy(ob, 1.81f);
                    }
                }
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Hides help
    /// </summary>
    public void ClearHelp()
    {
        // Resetting now restarts this piece's five-second wait. When a hand exists, helpLock is
        // also released, so whichever piece next updates in waite can claim the help.
        now = 0f;
        if (hand != null)
        {
            hand.SetActive(false);
            if (hand.transform.childCount > 0)
            {
                Destroy(hand.transform.GetChild(0).gameObject);
            }
            helpIsMy = false;
            helpLock = false;
            MoveTo moveTOScript = hand.GetComponent<MoveTo>();
            if (moveTOScript != null)
                DestroyObject(moveTOScript);
        }
    }
    /// <summary>
    /// Stops moving
    /// </summary>
    public void StopMoveTheParts()
    {
        off = true;
        // Releases the help lock only if this piece holds it, so another piece can claim it.
        if (helpIsMy)
        {
            helpIsMy = false;
            helpLock = false;
        }
    }
    /// <summary>
    /// Called when release mash or destroyed
    /// </summary>
    void OnDestroy()
    {
        // Without this, a destroyed holder would leave helpLock set, and no piece would show help
        // again.
        if (helpIsMy)
        {
            helpLock = false;
        }
    }
    #region States

    public enum shadowstate
    {
        off,
        up,
        on,
        down
    }
    /// <summary>
    /// waite is idle at the start, move is held, goback returns to the start, correction glides
    /// into a slot, and finish is placed.
    /// </summary>
    public enum singlestate
    {
        waite,
        move,
        goback,
        correction,
        finish
    }

    #endregion states
}
