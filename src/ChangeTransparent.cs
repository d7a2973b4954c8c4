/*
 * Fades this renderer's material alpha from startAlpha to endAlpha at speed units per second.
 * ChangeTrans sets the start alpha and the direction and switches the fade on. Update then steps
 * the alpha each frame and clamps it to endAlpha on the frame it passes that value, which ends the
 * fade.
 */
using UnityEngine;

public class ChangeTransparent : MonoBehaviour {
    [Range(0f,1f)]
    public float startAlpha;
    [Range(0f,1f)]
    public float endAlpha;
    [Range(0f,5f)]
    public float speed;

    private Color _color;

    private bool _on;
    private float alpha;
    private bool dirr;

    void Awake()
    {
        _on = false;
    }

	public void ChangeTrans () {
        // Equal start and end alphas match neither branch, so the call does nothing.
        if (endAlpha > startAlpha)
        {
            dirr = true;
            _on = true;
            // Renderer.material gives this renderer its own material instance, so other objects
            // sharing the material are not faded.
            _color = GetComponent<Renderer>().material.color;
            _color.a = startAlpha;
            GetComponent<Renderer>().material.color = _color;
        }
        if (endAlpha < startAlpha)
        {
            dirr = false;
            _on = true;
            _color = GetComponent<Renderer>().material.color;
            _color.a = startAlpha;
            GetComponent<Renderer>().material.color = _color;
        }
	}

    void Update()
    {
        if (_on)
        {
            if (dirr)
            {
                _color = GetComponent<Renderer>().material.color;
                // At speed 0.5 and 60 fps, each frame adds about 0.0083, so a fade from 0 to 1
                // takes about two seconds.
                _color.a += speed*Time.deltaTime;
                GetComponent<Renderer>().material.color = _color;

                if (_color.a > endAlpha)
                {
                    _color.a = endAlpha;
                    GetComponent<Renderer>().material.color = _color;
                    _on = false;
                }
            }
            else
            {
                _color = GetComponent<Renderer>().material.color;
                _color.a -= speed*Time.deltaTime;
                GetComponent<Renderer>().material.color = _color;

                if (_color.a < endAlpha)
                {
                    _color.a = endAlpha;
                    GetComponent<Renderer>().material.color = _color;
                    _on = false;
                }
            }
        }
    }
}
