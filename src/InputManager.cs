/*
 * Turns touches, or the mouse when there are none, into a fixed set of PointerInput slots. The
 * slots are refreshed at most once per frame, the first time inputs is read. Initialize must set
 * the slot count first. Each slot keeps the phase, the press position, whether the press began
 * over no UI object, and a ray from the main camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager
{
	public class PointerInput
	{
		public InputPhase inputPhase { get; protected set; }
		public bool uncaught { get; protected set; }
		public int pointerId { get; protected set; }
		public Vector3 position { get; protected set; }
		public Vector3 startPosition { get; protected set; }
		public Ray cameraRay { get; protected set; }

		public void Update(bool down, bool held, bool up, Vector3 p, int id)
		{
			if (down)
			{
				inputPhase = InputPhase.BEGAN;
				pointerId = id;
				startPosition = p;
				uncaught = EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject(id);
			}
			else if (held)
			{
				inputPhase = InputPhase.HELD;
			}
			else if (up)
			{
				inputPhase = InputPhase.ENDED;
			}
			else
			{
				inputPhase = InputPhase.NONE;
				// An idle slot keeps its last position and ray and only resets the phase and the
				// uncaught flag.
				uncaught = false;
				return;
			}

			position = p;
			cameraRay = Camera.main.ScreenPointToRay(p);
		}
	}

	protected static PointerInput[] _inputs;
	protected static int _frame = -1;

	public static PointerInput[] inputs
	{
		get
		{
			if (_frame != Time.frameCount)
			{
				Refresh();
			}
			return _inputs;
		}
	}

	public static void Initialize(int count)
	{
		_inputs = new PointerInput[count];
		for (int i = 0; i < count; i++)
		{
			_inputs[i] = new PointerInput();
		}
		_frame = -1;
	}

	protected static void Refresh()
	{
		_frame = Time.frameCount;
		int touches = Input.touchCount;
		for (int i = 0; i < _inputs.Length; i++)
		{
			if (i < touches)
			{
				Touch t = Input.GetTouch(i);
				// A touch that has neither begun, moved nor stayed still reports up, so ended and
				// cancelled touches both end the input.
				_inputs[i].Update(t.phase == TouchPhase.Began, t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary, true, t.position, t.fingerId);
			}
			else if (i == 0 && touches == 0)
			{
				_inputs[i].Update(Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0), Input.mousePosition, -1);
			}
			else
			{
				_inputs[i].Update(false, false, false, Vector3.zero, 0);
			}
		}
	}
}
