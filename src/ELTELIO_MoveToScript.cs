using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;


/// <summary>
/// Moves its own GameObject from one world position to another over time_to seconds after a delay,
/// then removes itself.
/// </summary>
public class ELTELIO_MoveToScript : MonoBehaviour {
	Vector3 now = Vector3.zero;
	Vector3 from = Vector3.zero;
	Vector3 to = Vector3.zero;
	
	GameObject go = null;
	float time_now = 0;
	float time_to = 0;
	float progress = 0;
	float delay = 0;

	
	bool canSendMessage = false;

	bool ignoreZ = false;
	bool sendEvent = true;
	
	ELTELIO_MoveTo ELTELIO_MT = null;

	bool canEx = false;
	
	// Use this for initialization

	public void init(Vector3 _from, Vector3 _to, float _time_to,float _delay,bool _ignoreZ,ELTELIO_MoveTo _ELTELIO_MT)
	{
		
		go = this.gameObject;
		from = _from;
		to = _to;
		time_to = _time_to;
		delay = _delay;
		ignoreZ = _ignoreZ;
		// With ignoreZ the object keeps its own depth along the way and at the end.
		if (ignoreZ)
			now.z = to.z = go.transform.position.z;

		ELTELIO_MT = _ELTELIO_MT;
		canEx = true;
		
	}
	
	public void DonSendEvent()
	{
		sendEvent = false;
	}
	
	
	// Update is called once per frame
	void Update () {

		if(!canEx)
			return;


		// Delay overshoot is dropped; the move starts at zero progress the next frame.
		if(delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		
		// progress is time_now/time_to; at 0.5s of 2s the object sits a quarter of the way along.
		progress = time_now/time_to;
		
		if(progress >= 1)
		{
			// Snaps exactly to the target so accumulated frame time never leaves it short.
			go.transform.position = to;
			if ((sendEvent) && (ELTELIO_MT != null))
				ELTELIO_MT.FinishMove();
			DestroyObject(this);
			return;
		}
		
		now.x = Mathf.Lerp(from.x, to.x, progress);
		now.y = Mathf.Lerp(from.y, to.y, progress);
		// With ignoreZ, now.z keeps the object's depth set in init instead of following from or to.
		if (!ignoreZ)
			now.z = Mathf.Lerp(from.z, to.z, progress);
		
		time_now += Time.deltaTime;
		go.transform.position = now;

	}
}
