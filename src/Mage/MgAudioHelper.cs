using UnityEngine;

/// <summary>
/// Sounds of the UI.
/// </summary>
public static class MgAudioHelper
{
	/// <summary>
	/// Plays the UI click (AppSettings UI.UriClick) once on the main camera's AudioSource.
	/// </summary>
	public static void Click(float volume)
	{
		var cam = Camera.main;
		if (cam == null)
			return;
		var source = cam.GetComponent<AudioSource>();
		if (source == null)
			return;
		var clip = Resources.Load<AudioClip>(AppSettings.Instance.UI.UriClick);
		if (clip == null)
			return;
		source.PlayOneShot(clip, volume);
	}
}
