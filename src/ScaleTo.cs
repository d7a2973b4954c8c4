/*
 * Tweens a GameObject's localScale linearly from one vector to another over a set time, optionally
 * after a delay, then sets the exact end scale and removes this component. Init stores the values,
 * precomputes diff and sets ex to start Update; the four-argument Init leaves delay at its
 * previous value.
 */
using System;
using UnityEngine;

public class ScaleTo : MonoBehaviour
{
	public void Init(GameObject _target, Vector3 _from, Vector3 _to, float _time)
	{
		this.time = _time;
		this.from = _from;
		this.to = _to;
		this.target = _target;
		this.diff.x = this.to.x - _from.x;
		this.diff.y = this.to.y - _from.y;
		this.diff.z = this.to.z - _from.z;
		this.ex = true;
	}

	public void Init(GameObject _target, Vector3 _from, Vector3 _to, float _time, float _delay)
	{
		this.time = _time;
		this.from = _from;
		this.to = _to;
		this.target = _target;
		this.diff.x = this.to.x - _from.x;
		this.diff.y = this.to.y - _from.y;
		this.diff.z = this.to.z - _from.z;
		this.delay = _delay;
		this.ex = true;
	}

	private void Update()
	{
		if (this.ex)
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
			}
			else
			{
				// Example: from (1,1,1) to (2,2,1), time 0.5; at currTime 0.25 the scale is
				// (1.5,1.5,1).
				this.currTime += Time.deltaTime;
				if (this.currTime < this.time)
				{
					if (this.target != null)
					{
						this.target.transform.localScale = this.from + this.diff * (this.currTime / this.time);
					}
				}
				else if (this.target != null)
				{
					this.target.transform.localScale = this.to;
					this.ex = false;
					UnityEngine.Object.DestroyObject(this);
				}
			}
		}
	}

	public GameObject target;

	public Vector3 from = Vector3.one;

	public Vector3 to = Vector3.one;

	public float time;

	public Vector3 diff = Vector3.zero;

	public bool ex;

	public float currTime;

	public float delay;
}
