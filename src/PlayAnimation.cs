using UnityEngine;

/// <summary>
/// Plays animations on this object's Animation, if any; without one the calls do nothing.
/// </summary>
public class PlayAnimation : MonoBehaviour
{
	public void Play_Animation(AnimationClip clip)
	{
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			// Replaces the default clip, so later parameterless plays use it.
			component.clip = clip;
			component.Play();
		}
	}

	public void Play_Animation(string clip)
	{
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			component.Play(clip);
		}
	}

	public void Play_Animation()
	{
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			component.Play();
		}
	}
}
