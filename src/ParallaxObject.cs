using UnityEngine;

// Follows the camera across by scrollRate of its movement since Initialize, so the higher the rate the farther the layer seems.
public class ParallaxObject : MonoBehaviour
{
	protected Transform _camera;
	protected float _scrollRate;
	protected float _startX;

	public void Initialize(Transform cam, float scrollRate)
	{
		_camera = cam;
		_scrollRate = scrollRate;
		_startX = cam.position.x;
	}

	void LateUpdate()
	{
		Vector3 p = transform.position;
		p.x = (_camera.position.x - _startX) * _scrollRate;
		transform.position = p;
	}
}
