/*
 * Drives one balloon that rises from a random spot below the screen and pops when tapped. OnEnable
 * places it and restarts its idle animation, and Update moves it up until it passes a line above
 * the screen. A tap or BoomAllBalons plays the pop clip and sound, disables the collider so it
 * cannot be hit twice, and deactivates the object after hideDelay. Reactivating the object starts
 * the cycle again.
 */
using UnityEngine;
using System.Collections;

public class Balon : MonoBehaviour {

    public AudioClip Sound;
    public float moveSpeed = 600;
    private float step;

    Collider2D collider;
    AudioSource audioSource;
    Animation animation;
    float hideDelay;
    Vector3 topPosition;

    void Awake()
    {
        animation = transform.GetComponent<Animation>();
        // The pop clip's length plus up to half a second of random extra, so several popped
        // balloons vanish at slightly different times.
        hideDelay = Random.Range(0f, 0.5f) + animation.GetClip("N_R_LOP").length;
        audioSource = Camera.main.GetComponent<AudioSource>();
        collider = GetComponent<CircleCollider2D>();
        // This line sits 20% of the screen height above the top edge, so the balloon has fully
        // left view before it is hidden.
        topPosition = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 1.2f));
    }

    void OnEnable()
    {
        // X falls within the middle 80% of the screen width, and Y between 10% and 80% of the
        // screen height below the bottom edge.
        transform.position = new Vector3(
            Random.Range(
                Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, 0)).x,
                Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, 0)).x
            ),
            Random.Range(
                Camera.main.ScreenToWorldPoint(new Vector3(0, -Screen.height * 0.1f)).y,
                Camera.main.ScreenToWorldPoint(new Vector3(0, -Screen.height * 0.8f)).y
            ),
            transform.position.z
            );

        step = Mathf.Abs(transform.position.y) + Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 1.3f)).y;
        step = step * Random.Range(0.94f, 1.06f);
        // A random start time in the idle clip keeps the balloons out of step with each other.
        animation["N_RBF"].time = Random.Range(0f, animation["N_RBF"].length);
        animation.Play("N_RBF");
        collider.enabled = true;
    }

    void OnMouseDownMT()
    {
        animation.Play("N_R_LOP");
        StartCoroutine("DisableSelf", hideDelay);
        audioSource.PlayOneShot(Sound);
        collider.enabled = false;
    }

    IEnumerator DisableSelf(float t)
    {
        yield return new WaitForSeconds(t);
        gameObject.SetActive(false);
    }

    void Update()
    {
        transform.position += Vector3.up * moveSpeed * Time.deltaTime;

        if (transform.position.y > topPosition.y)
        {
            // Leaving through the top deactivates the balloon without the pop clip or sound.
            StartCoroutine("DisableSelf", 0f);
        }

    }

    public void BoomAllBalons()
    {
        animation.Play("N_R_LOP");
        StartCoroutine("DisableSelf", hideDelay);
        audioSource.PlayOneShot(Sound);
        collider.enabled = false;
    }

}
