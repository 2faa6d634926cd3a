using UnityEngine;

// A loose level object. It counts as moving while its transform changed since the last frame; rewind puts it back
// and stops its body.
public class LevelPhysicsObject : MonoBehaviour, IRewindable
{
	public Renderer itemRenderer;
	public bool dontDeactivate;

	public bool moving { get; protected set; }
	public bool destroyed { get { return this == null; } }

	protected Vector3 _lastPosition;
	protected Quaternion _lastRotation;
	protected Vector3 _turnPosition;
	protected Quaternion _turnRotation;
	protected bool _turnActive;

	void Update()
	{
		moving = transform.position != _lastPosition || transform.rotation != _lastRotation;
		_lastPosition = transform.position;
		_lastRotation = transform.rotation;
	}

	public void StartTurn()
	{
		_turnPosition = transform.position;
		_turnRotation = transform.rotation;
		_turnActive = gameObject.activeSelf;
	}

	public void Rewind()
	{
		transform.position = _turnPosition;
		transform.rotation = _turnRotation;
		_lastPosition = _turnPosition;
		_lastRotation = _turnRotation;
		moving = false;
		gameObject.SetActive(_turnActive);
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
		{
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
		}
	}
}
