/*
 * Sets Target's localScale as a whole, for x and y together, or for one axis, keeping the axes not
 * given. An unset Target falls back to this GameObject and is stored, so later calls reuse it.
 */
using UnityEngine;

public class SetScale : MonoBehaviour
{
	public void setScale(Vector3 scale)
	{
		if (this.Target == null)
		{
			this.Target = base.gameObject;
		}
		this.Target.transform.localScale = scale;
	}

	public void setScale(Vector2 scale)
	{
		if (this.Target == null)
		{
			this.Target = base.gameObject;
		}
		// The Vector2 overload keeps the current z.
		this.Target.transform.localScale = new Vector3(scale.x, scale.y, this.Target.transform.localScale.z);
	}

	public void setScaleX(float scale)
	{
		if (this.Target == null)
		{
			this.Target = base.gameObject;
		}
		this.Target.transform.localScale = new Vector3(scale, this.Target.transform.localScale.y, this.Target.transform.localScale.z);
	}

	public void setScaleY(float scale)
	{
		if (this.Target == null)
		{
			this.Target = base.gameObject;
		}
		this.Target.transform.localScale = new Vector3(this.Target.transform.localScale.x, scale, this.Target.transform.localScale.z);
	}

	public void setScaleXY(float scale)
	{
		if (this.Target == null)
		{
			this.Target = base.gameObject;
		}
		this.Target.transform.localScale = new Vector3(scale, scale, this.Target.transform.localScale.z);
	}

	public GameObject Target;
}
