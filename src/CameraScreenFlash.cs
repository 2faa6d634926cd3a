/*
 * The last Awake instance is the static target: Flash sets the camera background to flashColor for
 * duration seconds of scaled time, and LateUpdate restores the colour read at Awake; a new Flash
 * restarts the timer.
 */
using UnityEngine;

public class CameraScreenFlash : MonoBehaviour
{
	public Color flashColor = Color.white;

	protected static CameraScreenFlash _instance;

	protected Camera _camera;
	protected Color _defaultColor;
	protected float _remaining;

	void Awake()
	{
		_instance = this;
		_camera = GetComponent<Camera>();
		_defaultColor = _camera.backgroundColor;
	}

	public static void Flash(float duration)
	{
		if (_instance)
		{
			_instance._remaining = duration;
			_instance._camera.backgroundColor = _instance.flashColor;
		}
	}

	void LateUpdate()
	{
		if (_remaining > 0f)
		{
			_remaining -= Time.deltaTime;
			if (_remaining <= 0f)
			{
				_camera.backgroundColor = _defaultColor;
			}
		}
	}
}
