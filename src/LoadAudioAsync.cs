/*
 * Plays one audio clip from Resources after a delay and reports when playback plus a trailing
 * pause is over. Begin finds the AudioSource on TargetGO and starts the wait. Update does nothing
 * while canExecute is false; otherwise it moves through waite, load, plaing and enddelay, then
 * sets isFinishPlay and returns to idle. The path is BaseAddr followed by intName, loaded with
 * Resources.LoadAsync so the frame is not blocked. ResetLoad, StopAndReset and StopAndDestroy stop
 * the source and unload a finished request.
 */
using UnityEngine;

public class LoadAudioAsync : MonoBehaviour
{

    #region help data
    public GameObject TargetGO;
    public string BaseAddr;
    public int intName;
    public float delay;
    public float endDelay;
    public bool canExecute;
    enum LoadState
    {
        idle,
        waite,
        load,
        plaing,
        enddelay,
        finish
    }
    ResourceRequest rr;
    string fulladdr;
    bool loading;
    bool go;
    bool plaing;

    public bool isFinishPlay;
    /// <summary>
    /// Seconds waited in waite; Begin and ResetLoad set it back to zero.
    /// </summary>
    float timer;
    AudioClip aud;
    float len;
    float playtime;
    float _endDelay;
    #endregion
    public AudioSource AS;
    LoadState state;
    void Awake()
    {
        isFinishPlay = false;
        state = LoadState.idle;
    }
    public void Begin()
    {
        this.len = 0f;
        timer = 0f;
        isFinishPlay = false; 
        state = LoadState.waite;
        if (null != TargetGO)
        {
            AS = TargetGO.transform.GetComponent<AudioSource>();
            if (AS == null)
                Debug.LogError("no AS");
        }
        else
        {
            Debug.LogError("no TO");
        }
    }
    void StartLoad()
    {
        // The clip of a finished earlier request is unloaded before the new request replaces it;
        // an unfinished request is only dropped.
        if (rr != null)
        {
            if (rr.isDone)
                Resources.UnloadAsset(rr.asset);
            rr = null;
        }
        // BaseAddr and intName are joined as text, so intName 5 appends the character 5.
        rr = Resources.LoadAsync<AudioClip>(string.Empty + BaseAddr + intName);
        state = LoadState.load;
    }
    public void ResetLoad()
    {
        timer = 0f;
        isFinishPlay = false;
        if (null != AS)
        {
            AS.Stop();
            AS.clip = null;
        }
        if (rr != null)
        {
            if (rr.isDone)
                Resources.UnloadAsset(rr.asset);
            rr = null;
        }
        state = LoadState.idle;
    }
    public void StopAndDestroy()
    {
        if (null != AS)
        {
            AS.Stop();
        }
        if (rr != null)
        {
            if (rr.isDone)
                Resources.UnloadAsset(rr.asset);
            rr = null;
        }
        // Removes only this component; TargetGO and its AudioSource stay.
        Destroy(transform.GetComponent<LoadAudioAsync>());
    }
    public void StopAndReset()
    {
        ResetLoad();
        if (null != AS)
        {
            AS.Stop();
        }
    }
    public void Update()
    {
        if (!canExecute)
            return;
        switch (state)
        {
            case LoadState.idle:
                break;
            case LoadState.waite:
                timer += Time.deltaTime;
                // The comparison is strict, so a delay of 0 still needs one frame with a positive
                // deltaTime.
                if (timer > delay)
                {
                    StartLoad();
                }
                break;
            case LoadState.load:
                if (rr.isDone)
                {
                    aud = (AudioClip)rr.asset;
                    if (null != AS)
                    {
                        AS.clip = aud;
                        AS.Play();
                    }
                    else
                    {
                        Debug.LogError("  Noo As");
                    }
                    // A missing clip counts as played at once, so the sequence still finishes.
                    len = null != aud ? aud.length : 0f;
                    // The trailing pause counts down a copy, so endDelay keeps its set value for
                    // the next run.
                    _endDelay = endDelay;
                    state = LoadState.plaing;
                }
                break;
            case LoadState.plaing: 
                if (AS == null)
                    Debug.LogError("NO AS");
                // Playback counts as done 0.2 seconds before the clip end, since AudioSource.time
                // may never report the exact length; without an AudioSource, at once.
                if (AS == null || AS.time + 0.2f >= len)
                {
                    state = LoadState.enddelay;
                }
                break;
            case LoadState.enddelay:
                _endDelay -= Time.deltaTime;
                if (_endDelay<=0f)
                {
                    // Clearing the clip and setting isFinishPlay mark the end for whatever polls
                    // it; Begin is needed to play again.
                    len = 0f;
                    if (null != AS)
                        AS.clip = null;
                    this.isFinishPlay = true;
                    state = LoadState.idle;
                }
                break;
            default:
                Debug.Log("error in loadaudio case");
                break;
        }
    }
}
