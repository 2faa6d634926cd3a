/*
 * Clamps the local position after each frame's updates to X in -5..5 and Y in -1..5; Z is left as
 * it is.
 */
using UnityEngine;

public class CameraClamp : MonoBehaviour
{
	protected Transform _transform;

	void Awake()
	{
		_transform = transform;
	}

	void LateUpdate()
	{
		var pos = _transform.localPosition;
		pos.x = Mathf.Clamp(pos.x, -5f, 5f);
		pos.y = Mathf.Clamp(pos.y, -1f, 5f);
		_transform.localPosition = pos;
	}
}
