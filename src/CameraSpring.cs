/*
 * A damped spring on the object's local position; AddForce kicks its velocity and LateUpdate pulls
 * the offset back towards zero.
 */
using UnityEngine;

public class CameraSpring : MonoBehaviour
{
	public float stiffness = 400f;
	public float damping = 25f;

	protected static CameraSpring _instance;

	protected Transform _transform;
	protected Vector3 _offset;
	protected Vector3 _velocity;

	void Awake()
	{
		_instance = this;
		_transform = transform;
	}

	public static void AddForce(Vector3 force)
	{
		if (_instance)
		{
			_instance._velocity += force;
		}
	}

	void LateUpdate()
	{
		float dt = Time.deltaTime;
		// Velocity is updated before position, with stiffness pulling and damping slowing.
		_velocity -= (_offset * stiffness + _velocity * damping) * dt;
		Vector3 offset = _offset + _velocity * dt;
		_transform.localPosition += offset - _offset;
		_offset = offset;
	}
}
