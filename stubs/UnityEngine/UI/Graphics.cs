// Stand-in for Unity's UI graphics: Canvas, CanvasGroup (UnityEngine) and Graphic, Text, Image, Shadow, Outline (UnityEngine.UI); nothing is drawn, values are kept.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;

		public static bool Allows(Transform t, bool raycasts)
		{
			for (; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!(raycasts ? g.blocksRaycasts : g.interactable)) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

		public virtual Texture mainTexture
		{
			get { return material != null ? material.mainTexture : null; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>
		/// The camera argument is ignored and the hit area is an axis-aligned rectangle from
		/// position and lossy scale, unlike Unity, which projects the rectangle through the event
		/// camera.
		/// </summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			return IsActive() && raycastTarget && canvas != null && CanvasGroup.Allows(transform, true) && ScreenRect(rectTransform).Contains(sp);
		}

		public static Rect ScreenRect(RectTransform rt)
		{
			Rect r = rt.rect;
			Vector3 p = rt.position;
			Vector3 s = rt.lossyScale;
			float x0 = p.x + r.xMin * s.x, x1 = p.x + r.xMax * s.x, y0 = p.y + r.yMin * s.y, y1 = p.y + r.yMax * s.y;
			return Rect.MinMaxRect(Mathf.Min(x0, x1), Mathf.Min(y0, y1), Mathf.Max(x0, x1), Mathf.Max(y0, y1));
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;

		public override Texture mainTexture
		{
			get { Sprite s = overrideSprite != null ? overrideSprite : sprite; return s != null ? s.texture : base.mainTexture; }
		}
	}

	public class Shadow : UIBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Outline : Shadow
	{
	}
}
