/*
 * Shrinks x and y scale by the shared static Speed per second until x reaches 0, then destroys its
 * GameObject and a parent named tmp; Stop freezes it.
 */
using UnityEngine;

public class ScaleToZeroAndDestroy : MonoBehaviour
{
	public static float Speed = 1f;
	public bool Stoped;
	
	void Update ()
	{
		if(Stoped)
			return;
		
		transform.localScale -= new Vector3(Speed*Time.deltaTime, Speed*Time.deltaTime, 0);
		
		if(transform.localScale.x <= 0)
		{
			transform.localScale = Vector3.zero;
			if(transform.parent != null && transform.parent.name == "tmp")
				Destroy(transform.parent.gameObject);
			Destroy(gameObject);
		}
	}
	
	public void Stop()
	{
		Stoped = true;
	}
}
