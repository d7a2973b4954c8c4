/*
 * Shows a frame-rate readout. Update sums per-frame rates and averages them every updateInterval
 * seconds, and OnGUI draws the last average in red.
 */
using UnityEngine;


public class MgFps : MonoBehaviour
{
	private float _lastInterval;
	private float _accum;
	private int _frames;
	private float _timeleft;
	private float _fps;

	public bool isShowFps = true;
	public float updateInterval = 0.25f;
	public int fontSize = 32;
	private GUIStyle _labelStyle;

	public string fps
	{
		get
		{
			return _fps.ToString("f1");
		}
	}

	private void Start()
	{
		Application.targetFrameRate = 60;
		_timeleft = updateInterval;
		_labelStyle = new GUIStyle();
		_labelStyle.fontSize = fontSize;
		_labelStyle.normal.textColor = Color.red;
	}

	private void Update()
	{
		_timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by time scale. At 60 fps with scale 1 over
		// 0.25 s, about 15 frames each add 60, averaging 60.
		_accum += (Time.timeScale/Time.deltaTime);
		++_frames;

		if (_timeleft <= 0.0)
		{
			_fps = _accum/_frames;
			_timeleft = updateInterval;
			_accum = 0.0f;
			_frames = 0;
		}
	}

	void OnGUI()
	{
		if (isShowFps)
		{
			GUILayout.Label("  " + _fps.ToString("f1") + " fps", _labelStyle);
		}
	}
};
