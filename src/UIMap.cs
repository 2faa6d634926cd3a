/*
 * Drives a horizontally scrolling level map. Awake walks the non-gate points of every layout
 * segment in order. For each point it stores a normalized scroll position and a position local to
 * the scroll content, so a level's index is its rank among those points. ScrollTo jumps the view
 * to a stored position. PlaceMapFriends puts a marker for each friend at their highest level and
 * runs again on every friend refresh until the map is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

	public class UIMap : MonoBehaviour
	{
		public UILevelLayout levelLayout;

		public ScrollRect scroll;
		public RectTransform scrollParent;

        public UIMapFriend friendPrefab;

		public Vector2 offset;

		protected List<float> _levelScrollPositions;
		protected List<Vector2> _levelLocalPositions;

        protected List<UIMapFriend> _mapFriends;

        void Awake()
		{
			_levelScrollPositions = new List<float> (1000);
			_levelLocalPositions = new List<Vector2> (1000);
            _mapFriends = new List<UIMapFriend> (20);

            RectTransform scrollRect = scroll.GetComponent<RectTransform> ();
			// Scrollable distance: the scaled content width minus the visible width of the scroll
			// view.
			float scrollRange = scrollParent.sizeDelta.x * scrollParent.localScale.x - scrollRect.rect.width;

			Transform parentTransform = levelLayout.transform;

			for(int i = 0; i < levelLayout.segments.Length; i++) 
			{
                LevelPathSegment segment = levelLayout.segments [i];

                for(int j = 0; j < segment.points.Length; j++)
                {
                    if(segment.points[j].type == LevelPathSegmentPointType.GATE)
                    {
                        continue;
                    }

                    float xPos = scrollRect.InverseTransformPoint(parentTransform.TransformPoint(segment.points[j].position)).x;
                    // Example: content 3000 wide at scale 1 in a view 1000 wide gives a range of
                    // 2000, so a point at x 500 maps to 0.25; values past either end clamp to 0 or
                    // 1.
                    _levelScrollPositions.Add (Mathf.Clamp (xPos / scrollRange, 0, 1));

                    Vector2 localPos = scrollParent.InverseTransformPoint(parentTransform.TransformPoint(segment.points[j].position));
                    _levelLocalPositions.Add(localPos);
                }
			}

            PlaceMapFriends();
            SZ3Friends.onFriendsRefreshed += PlaceMapFriends;
		}

        void OnDestroy()
        {
            SZ3Friends.onFriendsRefreshed -= PlaceMapFriends;
        }

        public void ScrollTo(int ind)
		{
			// Indexes outside the stored level points are ignored.
			if (ind < 0 || ind >= _levelScrollPositions.Count) 
			{
				return;
			}

			scroll.horizontalNormalizedPosition = _levelScrollPositions [ind];
		}

        public void PlaceMapFriends()
        {
            if(SZ3Friends.friends == null)
            {
                return;
            }

            // Old markers are destroyed first, so repeated refreshes don't stack duplicates.
            for(int i = 0; i < _mapFriends.Count; i++)
            {
                Destroy(_mapFriends[i].gameObject);
            }

            _mapFriends.Clear();

            for(int i = 0; i < SZ3Friends.friends.Count; i++)
            {
                if(SZ3Friends.friends[i].highestLevel < 0)
                {
                    continue;
                }

                // A friend beyond the last stored level is drawn at the last level.
                int ind = Mathf.Min(SZ3Friends.friends[i].highestLevel, _levelScrollPositions.Count - 1);

                UIMapFriend mapFriend = Instantiate(friendPrefab);

                Transform friendTransform = mapFriend.transform;
                friendTransform.SetParent(scrollParent);
                friendTransform.localPosition = _levelLocalPositions[ind] + offset;

                mapFriend.Initialize(SZ3Friends.friends[i]);
                _mapFriends.Add(mapFriend);
            }
        }

	}
