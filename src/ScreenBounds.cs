/*
 * FrameCamera has to run before bounds or the collidersActive setter is used, since it stores the
 * camera parent and creates the colliders they read. FramePosition turns a grid index into its
 * screen's x position, and both FrameCamera and AnimateToFiringPoint move the parent there; the
 * colliders are its children, so they travel with it.
 */
using System;
using UnityEngine;

// Frames the camera on the screen of a firing point (the three segments starting at its segment) and walls that
// screen in with colliders, so bullets reflect at its edges. The camera sits distance units in front of the level.
public class ScreenBounds
{
	protected LevelBaseSettings _settings;
	protected float _distance;
	protected Transform _parent;
	protected Collider[] _colliders;
	protected bool _collidersActive = true;

	public ScreenBounds(LevelBaseSettings s, float distance)
	{
		_settings = s;
		_distance = distance;
	}

	public Bounds bounds
	{
		get { return new Bounds(_parent.position, new Vector3(_settings.physicalPlayAreaWidth, _settings.physicalPlayAreaHeight, 0f)); }
	}

	public bool collidersActive
	{
		get { return _collidersActive; }
		set
		{
			_collidersActive = value;
			for (int i = 0; i < _colliders.Length; i++)
			{
				_colliders[i].enabled = value;
			}
		}
	}

	public void FrameCamera(int gridIndex, Camera cam, Transform cameraParent)
	{
		_parent = cameraParent;
		cameraParent.position = FramePosition(gridIndex);
		cam.transform.SetParent(cameraParent, false);
		cam.transform.localPosition = new Vector3(0f, 0f, -_distance);

		float w = _settings.physicalPlayAreaWidth;
		float h = _settings.physicalPlayAreaHeight;
		// Sizes the view to fit the whole play area: half the height is the larger of the area's
		// half height and its half width over the aspect. For example, a 16 by 9 area on a 4:3
		// screen gives max(4.5, 8 / 1.333) = 6.
		float half = Mathf.Max(h * 0.5f, w * 0.5f / cam.aspect);
		cam.orthographicSize = half;
		cam.fieldOfView = 2f * Mathf.Atan2(half, _distance) * Mathf.Rad2Deg;

		_colliders = new Collider[4];
		for (int i = 0; i < 4; i++)
		{
			float sign = (i % 2 == 0) ? -1f : 1f;
			Transform t = new GameObject("screenBounds").transform;
			t.SetParent(cameraParent, false);
			// Indices 0 and 1 are the left and right walls, and 2 and 3 the bottom and top. Each
			// box is one unit thick and sits half a unit outside its edge, so its inner face lies
			// on the edge.
			t.localPosition = (i < 2) ? new Vector3(sign * (w * 0.5f + 0.5f), 0f, 0f) : new Vector3(0f, sign * (h * 0.5f + 0.5f), 0f);
			t.localScale = (i < 2) ? new Vector3(1f, h + 2f, 10f) : new Vector3(w + 2f, 1f, 10f);
			_colliders[i] = t.gameObject.AddComponent<BoxCollider>();
			_colliders[i].enabled = _collidersActive;
		}
	}

	public void AnimateToFiringPoint(Transform cameraParent, int gridIndex, float time, Func<float, float, float> easing, Action callback)
	{
		GoKitLite.instance.positionTo(cameraParent, time, FramePosition(gridIndex), 0f, easing).setCompletionHandler(callback);
	}

	protected Vector3 FramePosition(int gridIndex)
	{
		LevelBaseSettings s = _settings;
		// The screen starts at the firing point's segment but is clamped so it never runs past the
		// last segment. With 6 segments and 3 per screen, a point in segment 5 frames segments 3
		// to 5.
		int segment = Mathf.Clamp(GridUtils.IndexToPoint(s.width, s.height, gridIndex).x / s.segmentWidth, 0, s.segments - s.segmentsPerScreen);
		return new Vector3((segment * s.segmentWidth + s.playAreaWidth * 0.5f - s.width * 0.5f) * s.scale, 0f, 0f);
	}
}
