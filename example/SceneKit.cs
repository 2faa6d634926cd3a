using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Small helpers that build scene objects in code, the way a scene file would hold them.
public static class SceneKit
{
	// A new object named name under parent (null: a scene root), with a RectTransform and the given components.
	public static GameObject Node(string name, Transform parent, params Type[] components)
	{
		Type[] all = new Type[components.Length + 1];
		all[0] = typeof(RectTransform);
		components.CopyTo(all, 1);
		GameObject g = new GameObject(name, all);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	// A new child object named name holding a T (and the given extra components); returns the T.
	public static T Add<T>(Transform parent, string name, params Type[] components) where T : Component
	{
		GameObject g = Node(name, parent, components);
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	// Sets a UI object's position (from its parent's centre) and size; returns it.
	public static T At<T>(T c, float x, float y, float w = 100f, float h = 100f) where T : Component
	{
		RectTransform r = (RectTransform)c.transform;
		r.anchoredPosition = new Vector2(x, y);
		r.sizeDelta = new Vector2(w, h);
		return c;
	}

	// Makes a UI object fill its parent.
	public static T Fill<T>(T c) where T : Component
	{
		RectTransform r = (RectTransform)c.transform;
		r.anchorMin = Vector2.zero;
		r.anchorMax = Vector2.one;
		r.sizeDelta = Vector2.zero;
		r.anchoredPosition = Vector2.zero;
		return c;
	}

	// A child Text showing text.
	public static Text Label(Transform parent, string name, string text)
	{
		Text t = Add<Text>(parent, name);
		t.text = text;
		return t;
	}

	// The survey popup: three rating toggles in a group, a comment field, and Continue (enabled once a rating is on).
	public static UISurvey Survey(Transform parent)
	{
		UISurvey s = Popup<UISurvey>(parent, "Survey");
		s.ratingButtons = Add<ToggleGroup>(s.transform, "Ratings");
		s.ratingButtons.allowSwitchOff = true;
		s.likeButton = Tgl(s.ratingButtons.transform, "Like", false, null);
		s.neutralButton = Tgl(s.ratingButtons.transform, "Neutral", false, null);
		s.dislikeButton = Tgl(s.ratingButtons.transform, "Dislike", false, null);
		s.likeButton.group = s.neutralButton.group = s.dislikeButton.group = s.ratingButtons;
		s.comment = Add<InputField>(s.transform, "Comment");
		s.comment.textComponent = Label(s.comment.transform, "Text", "");
		s.continueButton = Btn(s.transform, "Continue", s.Hide, "Continue");
		return s;
	}

	// A child Image.
	public static Image Picture(Transform parent, string name) => Add<Image>(parent, name);

	// A child Button with an Image, its onClick calling onClick (when given), and a "Label" Text child when caption is given.
	public static Button Btn(Transform parent, string name, UnityAction onClick, string caption = null)
	{
		Button b = Add<Button>(parent, name, typeof(Image));
		b.targetGraphic = b.GetComponent<Image>();
		if (onClick != null) b.onClick.AddListener(onClick);
		if (caption != null) Label(b.transform, "Label", caption);
		return b;
	}

	// Makes c's object a Button (adding an Image and a Button if missing) whose onClick calls onClick (when given); returns c.
	public static T Clickable<T>(T c, UnityAction onClick) where T : Component
	{
		Button b = c.GetComponent<Button>();
		if (b == null)
		{
			b = c.gameObject.AddComponent<Button>();
			b.targetGraphic = c.GetComponent<Image>() ?? c.gameObject.AddComponent<Image>();
		}
		if (onClick != null) b.onClick.AddListener(onClick);
		return c;
	}

	// A child Toggle starting on or off, its onValueChanged calling onChange (when given).
	public static Toggle Tgl(Transform parent, string name, bool on, UnityAction<bool> onChange)
	{
		Toggle t = Add<Toggle>(parent, name, typeof(Image));
		t.targetGraphic = t.GetComponent<Image>();
		t.isOn = on;
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	// A screen-sized root Canvas (1280x720, centred on the screen) drawn at the given sorting order.
	public static Transform Canvas(string name, int order)
	{
		GameObject g = Node(name, null, typeof(Canvas));
		g.GetComponent<Canvas>().sortingOrder = order;
		RectTransform r = (RectTransform)g.transform;
		r.sizeDelta = new Vector2(Screen.width, Screen.height);
		r.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		return r;
	}

	// A child T (a TweenVisible kind: popup, dim, overlay) with a CanvasGroup for its fade; starts hidden unless shown is set.
	public static T Popup<T>(Transform parent, string name, bool shown = false) where T : TweenVisible
	{
		T p = Add<T>(parent, name, typeof(CanvasGroup));
		p.defaultHidden = !shown;
		return p;
	}

	// A child scrolling area (ScrollRect) with a "Content" child as its content; vertical or horizontal.
	public static ScrollRect Scroll(Transform parent, string name, bool vertical, params Type[] components)
	{
		ScrollRect s = Add<ScrollRect>(parent, name, components);
		s.vertical = vertical;
		s.horizontal = !vertical;
		s.content = Node("Content", s.transform).GetComponent<RectTransform>();
		return s;
	}

	// An inactive child holder for templates: prefab-like objects that the code copies with Instantiate (the copies are active).
	public static Transform Templates(Transform parent)
	{
		GameObject g = Node("Templates", parent);
		g.SetActive(false);
		return g.transform;
	}

	// The scene's main camera (tag MainCamera) at position.
	public static Camera MainCamera(Vector3 position)
	{
		GameObject g = new GameObject("Camera", typeof(Camera));
		g.tag = "MainCamera";
		g.transform.position = position;
		return g.GetComponent<Camera>();
	}

	// The scene's EventSystem with its input module.
	public static EventSystem Events() => new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule)).GetComponent<EventSystem>();
}
