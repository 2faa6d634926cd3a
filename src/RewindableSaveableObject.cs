using UnityEngine;

// A level object whose place and active state go back to the start of the turn on rewind.
public class RewindableSaveableObject : SaveableObject, IRewindable
{
	protected Vector3 _position;
	protected Quaternion _rotation;
	protected bool _active;

	public bool destroyed { get { return this == null; } }

	public override void OnPlay()
	{
		StartTurn();
	}

	public void StartTurn()
	{
		_position = transform.position;
		_rotation = transform.rotation;
		_active = gameObject.activeSelf;
	}

	public void Rewind()
	{
		transform.position = _position;
		transform.rotation = _rotation;
		gameObject.SetActive(_active);
	}
}
