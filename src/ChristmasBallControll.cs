/*
 * Pushes each listed rigidbody sideways every physics step by the device's tilt times that ball's
 * own Float strength. At Start it sets its own y to the main camera's orthographic size.
 */
using UnityEngine;
using System;


[Serializable] 
public class ChristmasBallControll : MonoBehaviour
{
    [Header("objects")]
    public Rb2dAndFloat[] ChristmasBalls;

    float x;

    [Header("froce")]
    [Range(0, 1)]
    public float MinAxeX = 0.1f;
    [Range(0, 1)]
    public float MaxAxeX = 1;

     Vector2 force = Vector2.zero;



    [Serializable]
    public class Rb2dAndFloat
    {
        public Rigidbody2D Rb2d;
        [Range(0, 10000)]
        public float Float;
    }

    void Start()
    {
        transform.position = new Vector3(transform.position.x, Camera.main.orthographicSize, transform.position.z);
    }

    void FixedUpdate()
    {
        x = Input.acceleration.x;
        // The tilt's magnitude is held between MinAxeX and MaxAxeX with its sign kept, so with the
        // defaults a tilt of 0.03 becomes 0.1, and a flat device still pushes right.
        if(x>=0)
            x = Mathf.Clamp(x, MinAxeX, MaxAxeX);
        else
            x = Mathf.Clamp(x, MaxAxeX * (-1f), MinAxeX * (-1f));

        for (int i = 0; i < ChristmasBalls.Length; i++)
        {
            if (ChristmasBalls[i].Rb2d != null)
            {
                force.x = x * ChristmasBalls[i].Float;
                ChristmasBalls[i].Rb2d.AddForce(force);
            }
        }
    }
}
