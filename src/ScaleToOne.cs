/*
 * Grows x and y scale by the shared static Speed per second until x reaches 1, then sets scale to
 * one and removes itself.
 */
using UnityEngine;

public class ScaleToOne : MonoBehaviour
{
	public static float Speed = 1f;
	
	void Update ()
	{
		transform.localScale += new Vector3(Speed*Time.deltaTime, Speed*Time.deltaTime, 0);
		
		if(transform.localScale.x >= 1)
		{
			transform.localScale = Vector3.one;
			DestroyObject(transform.GetComponent<ScaleToOne>());
		}
	}
}
