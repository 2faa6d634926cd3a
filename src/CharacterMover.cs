using System;
using System.Collections;
using UnityEngine;

public class CharacterMover : MonoBehaviour
{
	public float walkSpeed = 6f;
	public float climbSpeed = 4f;
	public float fallSpeed = 12f;
	public float stepLength = 1.5f;
	public float rungHeight = 1f;

	public PlayerPointType currentPointType { get; protected set; }
	public bool moving { get; protected set; }

	public float Move(SelectedPlayerPathMovePoint[] points, Action callback, Action stepCallback, bool reverse)
	{
		Vector3[] path = new Vector3[points.Length];
		for (int i = 0; i < path.Length; i++)
		{
			path[i] = points[reverse ? path.Length - 1 - i : i].position;
		}

		float duration = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			duration += Vector3.Distance(path[i - 1], path[i]) / Speed(TypeOf(path[i - 1], path[i]));
		}

		StopAllCoroutines();
		StartCoroutine(DoMove(path, transform.position - path[0], callback, stepCallback));
		return duration;
	}

	protected IEnumerator DoMove(Vector3[] path, Vector3 offset, Action callback, Action stepCallback)
	{
		moving = true;
		for (int i = 1; i < path.Length; i++)
		{
			currentPointType = TypeOf(path[i - 1], path[i]);
			float length = Vector3.Distance(path[i - 1], path[i]);
			float speed = Speed(currentPointType);
			float step = currentPointType == PlayerPointType.WALK ? stepLength : (currentPointType == PlayerPointType.CLIMB ? rungHeight : length);
			float nextStep = step;
			float distance = 0f;
			while (distance < length)
			{
				yield return null;
				distance = Mathf.Min(distance + speed * Time.deltaTime, length);
				transform.position = Vector3.Lerp(path[i - 1], path[i], distance / length) + offset;
				if (distance >= nextStep)
				{
					nextStep += step;
					stepCallback();
				}
			}
		}

		currentPointType = PlayerPointType.STOP;
		moving = false;
		callback();
	}

	protected float Speed(PlayerPointType type)
	{
		if (type == PlayerPointType.WALK)
		{
			return walkSpeed;
		}
		return type == PlayerPointType.CLIMB ? climbSpeed : fallSpeed;
	}

	protected static PlayerPointType TypeOf(Vector3 from, Vector3 to)
	{
		Vector3 d = to - from;
		if (Mathf.Abs(d.y) <= Mathf.Abs(d.x))
		{
			return PlayerPointType.WALK;
		}
		return d.y > 0f ? PlayerPointType.CLIMB : PlayerPointType.FALL;
	}
}
