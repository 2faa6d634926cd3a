/*
 * Animates a RectTransform's size toward a target fill. currentValue is the target and fillValue
 * the amount shown. Each Update moves fillValue toward the target at fillRate per second without
 * overshooting, resizes the rect, and returns false once the two match. The owner must call Update
 * every frame.
 */
using UnityEngine;

	public class UIProgressBar
	{
		protected float _currentValue;
		protected float _fillValue;

		protected RectTransform _transform;
		protected Vector2 _defaultSize;

		protected float _fillRate;

		protected Vector2 _scale;
		protected Vector2 _inverseScale;

		public UIProgressBar(RectTransform t, Vector2 scale, float rate)
		{
			_transform = t;
			_defaultSize = _transform.sizeDelta;
			_fillRate = rate;

			_scale = scale;
			// scale is the part of each axis that follows the fill and the rest stays fixed: a
			// default size of (200, 20) with scale (1, 0) is 0 by 20 when empty and 100 by 20 at
			// half fill.
			_inverseScale = new Vector2 (1 - _scale.x, 1 - _scale.y);

			_transform.sizeDelta = new Vector2 (_transform.sizeDelta.x * _inverseScale.x, _transform.sizeDelta.y * _inverseScale.y);
		}

		public float currentValue
		{
			get{ return _currentValue; }
			set{ _currentValue = value; }
		}

		public float fillValue
		{
			get{ return _fillValue; }
			set{ _fillValue = value; }
		}

		public bool empty { get{ return _fillValue <= 0; } }
		public bool full { get{ return _fillValue >= 1; } }

		public bool Update()
		{
			// Setting both values equal returns here without resizing.
			if(_fillValue == _currentValue)
			{
				return false;
			}

			if(_currentValue > _fillValue)
			{
				_fillValue += _fillRate * Time.deltaTime;

				if(_fillValue > _currentValue)
				{
					_fillValue = _currentValue;
				}
			}
			else
			{
				_fillValue -= _fillRate * Time.deltaTime;

				if(_fillValue < _currentValue)
				{
					_fillValue = _currentValue;
				}
			}

			float f = Mathf.Clamp (_fillValue, 0, 1);

			_transform.sizeDelta = new Vector2 (
				_defaultSize.x * (_inverseScale.x + _scale.x * f),
				_defaultSize.y * (_inverseScale.y + _scale.y * f)
			);

			return true;
		}
	}
