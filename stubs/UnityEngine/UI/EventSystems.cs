// Stand-in for Unity's UnityEngine.EventSystems: EventSystem (selection, UI hit test of the pointer), event data, handler interfaces, ExecuteEvents, input modules.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is ignored here, unlike Unity, which keeps it for properties
		/// such as the current input module and selected object.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}

		public bool used { get; protected set; }

		public void Use()
		{
			used = true;
		}

		public void Reset()
		{
			used = false;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left,
			Right,
			Middle
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public int pointerId = -1;
		public Vector2 position;
		public Vector2 delta;
		public Vector2 scrollDelta;
		public InputButton button;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public int depth;
		public int sortingOrder;
		public Vector2 screenPosition;

		public bool isValid
		{
			get { return gameObject != null; }
		}
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem _current;

		public static EventSystem current
		{
			get
			{
				if (_current != null && _current.IsActive()) return _current;
				foreach (EventSystem e in FindObjectsOfType<EventSystem>())
				{
					if (e.IsActive()) return e;
				}
				return null;
			}
			set { _current = value; }
		}

		public GameObject currentSelectedGameObject { get; protected set; }

		public bool alreadySelecting { get; protected set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (alreadySelecting || selected == currentSelectedGameObject) return;
			alreadySelecting = true;
			if (currentSelectedGameObject != null) ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
			currentSelectedGameObject = selected;
			if (selected != null) ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			alreadySelecting = false;
		}

		public bool IsPointerOverGameObject()
		{
			return IsPointerOverGameObject(-1);
		}

		/// <summary>
		/// The pointer id is ignored and the mouse position is tested against graphics here, unlike
		/// Unity, which asks the input module about that pointer.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId)
		{
			Vector2 p = Input.mousePosition;
			foreach (Graphic g in FindObjectsOfType<Graphic>())
			{
				if (g.Raycast(p, null)) return true;
			}
			return false;
		}

		/// <summary>
		/// Only graphic rectangles are hit-tested here, sorted by canvas order then hierarchy
		/// order, unlike Unity, which runs every registered raycaster.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			List<Graphic> hits = new List<Graphic>();
			foreach (Graphic g in FindObjectsOfType<Graphic>())
			{
				if (g.Raycast(eventData.position, null)) hits.Add(g);
			}
			hits.Sort((a, b) => b.canvas.sortingOrder != a.canvas.sortingOrder ? b.canvas.sortingOrder.CompareTo(a.canvas.sortingOrder) : -DrawOrder(a.transform, b.transform));
			for (int i = 0; i < hits.Count; i++)
			{
				raycastResults.Add(new RaycastResult { gameObject = hits[i].gameObject, depth = hits.Count - i, sortingOrder = hits[i].canvas.sortingOrder, screenPosition = eventData.position });
			}
		}

		static int DrawOrder(Transform a, Transform b)
		{
			List<int> pa = SiblingPath(a), pb = SiblingPath(b);
			for (int i = 0; i < pa.Count && i < pb.Count; i++)
			{
				if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
			}
			return pa.Count.CompareTo(pb.Count);
		}

		static List<int> SiblingPath(Transform t)
		{
			List<int> path = new List<int>();
			for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
			return path;
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(d as PointerEventData);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> list = new List<T>();
			if (target == null || !target.activeInHierarchy) return list;
			foreach (Component c in target.GetComponents<Component>())
			{
				Behaviour b = c as Behaviour;
				if (c is T && (b == null || b.enabled)) list.Add((T)(object)c);
			}
			return list;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> list = Handlers<T>(target);
			foreach (T h in list) functor(h, eventData);
			return list.Count > 0;
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
	}

	public abstract class PointerInputModule : BaseInputModule
	{
	}

	/// <summary>
	/// Empty bodies here: no input is read or turned into pointer or navigation events, unlike
	/// Unity's modules.
	/// </summary>
	public class StandaloneInputModule : PointerInputModule
	{
	}

	public class TouchInputModule : PointerInputModule
	{
	}
}
