// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, ToggleGroup, ScrollRect, InputField.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public Graphic targetGraphic;
		[SerializeField]
		protected bool _interactable = true;

		public bool interactable
		{
			get { return _interactable; }
			set { _interactable = value; }
		}

		public virtual bool IsInteractable()
		{
			return _interactable && CanvasGroup.Allows(transform, false);
		}

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		protected ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
			set { _onClick = value; }
		}

		/// <summary>
		/// Any mouse button presses here, unlike Unity's Button, which ignores clicks that are not
		/// the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();
		}

		protected void Press()
		{
			if (IsActive() && IsInteractable()) _onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[System.Serializable] public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField]
		protected ToggleGroup _group;
		[SerializeField]
		protected bool _isOn;

		public ToggleGroup group
		{
			get { return _group; }
			set
			{
				_group = value;
				if (_group != null && _isOn && IsActive()) _group.NotifyToggleOn(this);
			}
		}

		public bool isOn
		{
			get { return _isOn; }
			set { Set(value, true); }
		}

		protected void Set(bool value, bool sendCallback)
		{
			bool old = _isOn;
			_isOn = value;
			if (_group != null && IsActive() && (_isOn || (!_group.allowSwitchOff && !_group.AnyTogglesOn())))
			{
				_isOn = true;
				_group.NotifyToggleOn(this);
			}
			if (sendCallback && old != _isOn) onValueChanged.Invoke(_isOn);
		}

		/// <summary>
		/// Any mouse button toggles here, unlike Unity's Toggle, which ignores clicks that are not
		/// the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			InternalToggle();
		}

		protected void InternalToggle()
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;

		protected List<Toggle> Members()
		{
			return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive()).ToList();
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in Members())
			{
				if (t != toggle) t.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return Members().Any(t => t.isOn);
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType
		{
			Unrestricted,
			Elastic,
			Clamped
		}

		[System.Serializable] public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		public MovementType movementType = MovementType.Elastic;
		public float scrollSensitivity = 1f;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		public Vector2 velocity { get; set; }

		protected RectTransform viewRect
		{
			get { return viewport != null ? viewport : transform as RectTransform; }
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalized(0); }
			set { SetNormalized(0, value); }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
			set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
		}

		static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : v.y;
		}

		protected void Extents(int axis, out float contentMin, out float hidden)
		{
			RectTransform view = viewRect;
			Rect c = content.rect;
			float a = Axis(view.InverseTransformPoint(content.TransformPoint(c.min)), axis);
			float b = Axis(view.InverseTransformPoint(content.TransformPoint(c.max)), axis);
			contentMin = Mathf.Min(a, b) - Axis(view.rect.min, axis);
			hidden = Mathf.Abs(b - a) - Axis(view.rect.size, axis);
		}

		protected float GetNormalized(int axis)
		{
			float min, hidden;
			Extents(axis, out min, out hidden);
			if (Mathf.Approximately(hidden, 0f)) return min < 0f ? 1f : 0f;
			return -min / hidden;
		}

		protected void SetNormalized(int axis, float value)
		{
			float min, hidden;
			Extents(axis, out min, out hidden);
			MoveContent(axis, -value * hidden - min);
		}

		protected void MoveContent(int axis, float viewDelta)
		{
			if (Mathf.Approximately(viewDelta, 0f)) return;
			RectTransform view = viewRect;
			Vector3 d = axis == 0 ? new Vector3(viewDelta, 0f, 0f) : new Vector3(0f, viewDelta, 0f);
			Transform p = content.parent;
			Vector3 w0 = view.TransformPoint(Vector3.zero), w1 = view.TransformPoint(d);
			Vector3 local = p != null ? p.InverseTransformPoint(w1) - p.InverseTransformPoint(w0) : w1 - w0;
			Vector2 pos = content.anchoredPosition;
			if (axis == 0) pos.x += local.x;
			else pos.y += local.y;
			content.anchoredPosition = pos;
			onValueChanged.Invoke(normalizedPosition);
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			velocity = Vector2.zero;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!IsActive()) return;
			Vector3 d = viewRect.InverseTransformPoint(eventData.position) - viewRect.InverseTransformPoint(eventData.position - eventData.delta);
			if (horizontal) DragAxis(0, d.x);
			if (vertical) DragAxis(1, d.y);
		}

		protected void DragAxis(int axis, float delta)
		{
			float min, hidden;
			Extents(axis, out min, out hidden);
			float target = min + delta;
			// Elastic behaves like Clamped here, stopping content at the edges, unlike Unity,
			// which lets elastic content overshoot and spring back.
			if (movementType != MovementType.Unrestricted) target = Mathf.Clamp(target, -Mathf.Max(hidden, 0f), 0f);
			MoveContent(axis, target - min);
		}

		/// <summary>
		/// No inertia is applied after a drag here, unlike Unity, which keeps moving the content by
		/// its velocity when inertia is on.
		/// </summary>
		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		public virtual void OnScroll(PointerEventData eventData)
		{
			if (!IsActive()) return;
			if (vertical) DragAxis(1, -eventData.scrollDelta.y * scrollSensitivity);
			else if (horizontal) DragAxis(0, -eventData.scrollDelta.y * scrollSensitivity);
		}
	}

	public class InputField : Selectable, ISubmitHandler
	{
		[System.Serializable] public class SubmitEvent : UnityEvent<string>
		{
		}

		[System.Serializable] public class OnChangeEvent : UnityEvent<string>
		{
		}

		public Text textComponent;
		public int characterLimit;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChange = new OnChangeEvent();
		[SerializeField]
		protected string _text = "";

		public bool isFocused { get; protected set; }

		public OnChangeEvent onValueChanged
		{
			get { return onValueChange; }
		}

		public string text
		{
			get { return _text; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == _text) return;
				_text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChange.Invoke(v);
			}
		}

		public void ActivateInputField()
		{
			isFocused = true;
		}

		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			onEndEdit.Invoke(_text);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (isFocused) DeactivateInputField();
			else if (IsActive() && IsInteractable()) ActivateInputField();
		}
	}
}
