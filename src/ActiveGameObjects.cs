/*
 * Sets every object in GObjects active or inactive, to the single Active value, whenever one of
 * the lifecycle, physics or pointer callbacks fires and its matching flag is ticked. Each callback
 * checks only its own flag and then calls the shared active method, so several ticked flags repeat
 * the same change.
 */
using UnityEngine;

public class ActiveGameObjects : MonoBehaviour {

    public bool Active;
    public GameObject[] GObjects;

    public bool onStart;
    public bool onEnable;
    public bool onDisable;
    public bool onDestroy;
    public bool onMouseOver;
    public bool onMouseExit;
    public bool onMouseDown;
    public bool onMouseUp;
    public bool onTriggerEnter;
    public bool onTriggerExit;
    public bool onCollisionEnter;
    public bool onCollisionExit;
    public bool onExit;

    private void Start()
    {
        if (onStart)
            active();
    }
    private void OnEnable()
    {
        if (onEnable)
            active();
    }
    private void OnDisable()
    {
        if (onDisable)
            active();
    }
    private void OnDestroy()
    {
        if (onDestroy)
            active();
    }

    /// <summary>
    /// The MT-suffixed handlers and OnExit_ are not Unity message names, so they run only when
    /// other code invokes them, for example through SendMessage.
    /// </summary>
    private void OnMouseOverMT()
    {
        if (onMouseOver)
            active();
    }
    private void OnMouseExitMT()
    {
        if (onMouseExit)
            active();
    }
    private void OnMouseDownMT()
    {
        if (onMouseDown)
            active();
    }
    private void OnMouseUpMT()
    {
        if (onMouseUp)
            active();
    }
    private void OnTriggerEnter()
    {
        if (onTriggerEnter)
            active();
    }
    private void OnTriggerExit()
    {
        if (onTriggerExit)
            active();
    }
    private void OnCollisionEnter()
    {
        if (onCollisionEnter)
            active();
    }
    private void OnCollisionExit()
    {
        if (onCollisionExit)
            active();
    }
    private void OnExit_()
    {
        if (onExit)
            active();
    }

    /// <summary>
    /// An empty GObjects array changes nothing; a null array or a null entry throws here.
    /// </summary>
    private void active()
    {
        foreach (GameObject obj in GObjects)
            obj.SetActive(Active);
    }
}
