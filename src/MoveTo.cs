/*
 * Moves a GameObject's world position in a straight line from one point to another over a set
 * time, optionally after a delay. Each Init overload stores the endpoints, precomputes diff as to
 * minus from and sets ex, which arms Update. Each frame Update first spends the delay, then
 * advances currTime and places the target at from plus diff times the elapsed fraction; once
 * currTime reaches time it snaps to to, optionally deactivates the target and removes this
 * component.
 */
using System;
using UnityEngine;

public class MoveTo : MonoBehaviour
{
	private void _init(GameObject _target, Vector3 _from, Vector3 _to, float _time)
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

	public void Init(GameObject _target, Vector3 _from, Vector3 _to, float _time)
	{
		this._init(_target, _from, _to, _time);
	}

	public void Init(GameObject _target, Vector3 _from, Vector3 _to, float _time, bool _disableAtEnd)
	{
		this.disableAtEnd = _disableAtEnd;
		this._init(_target, _from, _to, _time);
	}

	public void Init(GameObject _target, Vector3 _from, Vector3 _to, float _time, float _delay)
	{
		this.delay = _delay;
		this._init(_target, _from, _to, _time);
	}

	public void Init(GameObject _target, Vector3 _from, Vector3 _to, float _time, float _delay, bool _disableAtEnd)
	{
		this.delay = _delay;
		this.disableAtEnd = _disableAtEnd;
		this._init(_target, _from, _to, _time);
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
				// Example: from (0,0,0), to (10,0,0), time 2; at currTime 0.5 the fraction is
				// 0.25, so x is 2.5.
				this.currTime += Time.deltaTime;
				if (this.currTime < this.time)
				{
					if (this.target != null)
					{
						this.target.transform.position = this.from + this.diff * (this.currTime / this.time);
					}
				}
				else if (this.target != null)
				{
					this.target.transform.position = this.to;
					this.ex = false;
					if (this.disableAtEnd)
					{
						this.target.SetActive(false);
					}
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

	public bool disableAtEnd;
}
