/*
 * Base element for a UIList. It keeps its list and index and reads its item from the list's
 * current items. The list places it with CenterToPosition and spaces it by contentBounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

	public class UIListElement<T> : MonoBehaviour
	{
		public Bounds contentBounds;

		protected UIList<T> _list;
		protected int _index;

		protected RectTransform _transform;

		public T item => _list.items [_index];

		/// <summary>
		/// Must run before CenterToPosition, which uses the RectTransform cached here.
		/// </summary>
		public virtual void Initialize(UIList<T> parent, int listIndex)
		{
			_transform = GetComponent<RectTransform> ();
			_list = parent;
			_index = listIndex;
		}

		public virtual void Remove()
		{
			Destroy (gameObject);
		}

		public virtual void Refresh()
		{
		}
			
		public virtual void CenterToPosition(Vector3 localPos)
		{
			_transform.anchoredPosition = localPos;
		}

		public virtual bool CheckVisible(Transform listTransform)
		{
			return true;
		}
	}
