/*
 * Plays the legacy Animation component on this GameObject by clip, by clip name or its default
 * clip; each overload does nothing without the component.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
	public void Play_Animation(AnimationClip clip)
	{
		Animation anim = base.gameObject.GetComponent<Animation>();
		if (anim != null)
		{
			anim.clip = clip;
			anim.Play();
		}
	}

	public void Play_Animation(string clip)
	{
		Animation anim = base.gameObject.GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play(clip);
		}
	}

	public void Play_Animation()
	{
		Animation anim = base.gameObject.GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play();
		}
	}
}
