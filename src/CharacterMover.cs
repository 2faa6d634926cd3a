/*
 * Moves the character along a chosen path in a coroutine at walk, climb or fall speed, and reports
 * steps and the end through callbacks.
 */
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

	// Goes from point to point, the segment after a point taking that point's type (the move point
	// types run in the same order as PlayerPointType); stepCallback marks each step, rung or landing.
	// Returns how long the move takes.
	public float Move(SelectedPlayerPathMovePoint[] points, Action callback, Action stepCallback, bool reverse)
	{
		int n = points.Length;
		Vector3[] path = new Vector3[n];
		PlayerPointType[] types = new PlayerPointType[n];
		for (int i = 0; i < n; i++)
		{
			path[i] = points[reverse ? n - 1 - i : i].position;
			// Reversed, a segment keeps the type of its original start: with 4 points, the first
			// segment, points 3 to 2, takes points[2]'s type.
			types[i] = (PlayerPointType)points[reverse ? Mathf.Max(n - 2 - i, 0) : i].type;
		}

		float duration = 0f;
		for (int i = 1; i < n; i++)
		{
			// Example: 6 units of walking at 6 and 2 of climbing at 4 give 1.5 s.
			duration += Vector3.Distance(path[i - 1], path[i]) / Speed(types[i - 1]);
		}

		// A move still running is dropped here without its callback.
		StopAllCoroutines();
		// The character's distance from the first point is kept for the whole move.
		StartCoroutine(DoMove(path, types, transform.position - path[0], callback, stepCallback));
		return duration;
	}

	protected IEnumerator DoMove(Vector3[] path, PlayerPointType[] types, Vector3 offset, Action callback, Action stepCallback)
	{
		moving = true;
		for (int i = 1; i < path.Length; i++)
		{
			currentPointType = types[i - 1];
			float length = Vector3.Distance(path[i - 1], path[i]);
			float speed = Speed(currentPointType);
			// Walking signals every stepLength, climbing every rungHeight, any other type once at
			// the segment's end, as a landing.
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
					// At most one signal per frame; a frame that passes two steps catches up the
					// next frame.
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
		// Any type but WALK and CLIMB, STOP included, moves at fallSpeed.
		return type == PlayerPointType.CLIMB ? climbSpeed : fallSpeed;
	}
}
