/*
 * Builds a scroll list with one element per item in a list it shares with the caller. Initialize
 * creates the elements and lays them out. After the caller changes that list, Refresh adds or
 * removes elements at the end, refreshes each one and lays them out again. UpdateElementPositions
 * stacks the elements along the scroll direction and sizes the scroll content to fit. Awake must
 * run first, because layout uses the ScrollRect found there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

	public class UIList<T> : MonoBehaviour
	{
		public GameObject elementPrefab;

		/// <summary>
		/// Held by reference, so changes the caller makes to this list are picked up by the next
		/// Refresh.
		/// </summary>
		protected List<T> _items;
		protected List<UIListElement<T>> _listElements;
		
		protected ScrollRect _scrollRect;
		protected RectTransform _scrollArea;

        public List<T> items => _items;

        public virtual void Awake()
		{
			_scrollRect = GetComponent<ScrollRect> ();
			_scrollArea = _scrollRect.content;
		}

		public virtual void Initialize(List<T> listItems)
		{
			_items = listItems;

			_listElements = new List<UIListElement<T>> (_items.Count);
			
			for(int i = 0; i < _items.Count; i++)
			{
				CreateElement(i);
			}

			UpdateElementPositions();
		}

        // Adds or removes elements to match the item count
		public virtual void Refresh()
		{
			if(_items.Count > _listElements.Count)
			{
				int startIndex = _listElements.Count;

				for(int i = startIndex; i < _items.Count; i++)
				{
					CreateElement(i);
				}
			}
			else if(_items.Count < _listElements.Count)
			{
				// Example: 5 elements and 3 items destroys elements 3 and 4, then RemoveRange(3,
				// 2) drops their entries.
				for(int i = _items.Count; i < _listElements.Count; i++)
				{
					_listElements[i].Remove();
				}

				_listElements.RemoveRange(_items.Count, _listElements.Count - _items.Count);
			}

			for(int i = 0; i < _listElements.Count; i++)
			{
				_listElements[i].Refresh();
			}

			UpdateElementPositions();
		}

		public virtual void UpdateElementPositions()
		{
			bool vertical = _scrollRect.vertical;
			Vector3 pos = Vector3.zero;

			for(int i = 0; i < _listElements.Count; i++)
			{
				_listElements[i].CenterToPosition(pos);

				Bounds bounds = _listElements[i].contentBounds;

				// Vertical lists grow downward and horizontal ones to the right: three elements
				// 100 high sit at y 0, -100 and -200, and the content becomes 300 high.
				if(vertical) pos.y -= bounds.size.y;
				else  pos.x += bounds.size.x;
			}

			Vector3 scrollSize = _scrollArea.sizeDelta;

			if(vertical)
			{
				scrollSize.y = Mathf.Abs(pos.y);
			}
			else
			{
				scrollSize.x = Mathf.Abs(pos.x);
			}

			_scrollArea.sizeDelta = scrollSize;
		}

		protected virtual void CreateElement(int index)
		{
			UIListElement<T> element = Instantiate(elementPrefab).GetComponent<UIListElement<T>>();
			_listElements.Add(element);

			// Passing false keeps the prefab's local layout under the scroll content.
			element.transform.SetParent(_scrollArea, false);

			element.Initialize(this, index);
		}
	}
