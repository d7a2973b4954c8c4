using UnityEngine;

/// <summary>
/// Key range of a curve (AndroidCameraChanger): its lowest and highest key time and the curve.
/// </summary>
public struct K_R
{
	public float min;
	public float max;
	public AnimationCurve curve;
}
