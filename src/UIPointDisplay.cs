/*
 * Pooled floating score label. The three-argument Show pops the label in and leaves it until Hide,
 * SetPoints or MoveToTarget acts on it. The five-argument Show pops it in, flies it to a target
 * after a 0.5 second delay, passes the points to a callback and returns it to the pool. The shown
 * value is always base points times a multiplier, and rawPoints keeps the base.
 */
using UnityEngine;
using UnityEngine.UI;

	public class UIPointDisplay : RecycleableObject
	{
        public bool bonus;
		public Text textMesh;
        public Outline outline;

		protected GoKitLite.TweenReference _tween;

		protected System.Action _hideCallback;
		protected System.Action<int, int> _moveCallback;

		protected bool _shown = false;
        protected Vector3 _target;

        public int points { get; protected set; }
        public int rawPoints { get; protected set; }
		
        /// <summary>
        /// Prefab scale, captured once in Awake and used as the pop-in target after each start from
        /// zero scale.
        /// </summary>
        protected Vector3 _defaultScale;

        protected override void Awake()
        {
            base.Awake();

            _defaultScale = _transform.localScale;
        }

        /// <summary>
        /// Stops any running tween and marks the label unshown with points -1 before returning it
        /// to the pool.
        /// </summary>
        public override void Free()
		{
			_tween.stop (false);
			_shown = false;
			points = -1;

			base.Free ();
		}

		public void Show(int p, int m, Color c)
		{
			// Ignored while already shown, so a visible label keeps its value and tween.
			if(_shown)
			{
				return;
			}

			_tween.stop (false);

			_hideCallback = null;
			_moveCallback = null;

            _transform.localScale = Vector3.zero;

            // Example: p 10 and m 3 show "+30" with rawPoints 10.
            points = p * m;
            rawPoints = p;
			textMesh.text = "+" + points;
			textMesh.color = c;
			
            _shown = true;

			_tween = GoKitLite.instance.scaleTo (_transform, 0.25f, _defaultScale, 0, GoKitLiteEasing.Back.EaseOut).getReference ();
		}

        public void Show(int p, int m, Color c, Vector3 target, System.Action<int, int> cb)
        {
            _hideCallback = null;
            _moveCallback = cb;
            _target = target;

            _transform.localScale = Vector3.zero;

            points = p * m;
            rawPoints = p;

            if(!bonus)
            {
                textMesh.text = "+" + points;
            }
            else
            {
                textMesh.text = "SK +" + points;
            }

            textMesh.color = c;

            // The outline is the inverted colour at a fifth of its strength, with the text's
            // alpha: colour (1, 0.5, 0, 1) gives (0, 0.1, 0.2, 1).
            Color outlineColor = new Color(1 - c.r, 1 - c.g, 1 - c.b, c.a) * 0.2f;
            outlineColor.a = c.a;
            outline.effectColor = outlineColor;

            _shown = true;

			// DoMove runs when the pop-in ends and starts the delayed flight to _target.
			_tween = GoKitLite.instance.scaleTo(_transform, 0.25f, _defaultScale, 0, GoKitLiteEasing.Back.EaseOut).setCompletionHandler(DoMove).getReference();
        }

        public void Hide(System.Action cb)
		{
			if(!_shown)
			{
				return;
			}

			_tween.stop (false);

			_shown = false;
			_hideCallback = cb;

			_tween = GoKitLite.instance.scaleTo (_transform, 0.25f, Vector3.zero, 0, GoKitLiteEasing.Back.EaseIn).setCompletionHandler(OnHide).getReference ();
		}

        public void SetPoints(int p, int m)
        {
            int np = p * m;

            // A hidden label is shown afresh in its current text colour instead of being updated.
            if (!_shown)
            {
                Show(p, m, textMesh.color);
                return;
            }

            if (points == np)
            {
                return;
            }

            points = np;
            rawPoints = p;
            textMesh.text = "+" + points;
        }

        public void MoveToTarget(Vector3 target, int p, int m, System.Action<int, int> cb)
        {
            points = p * m;
            rawPoints = p;
            textMesh.text = "+" + points;
            _moveCallback = cb;

            // Flies straight to the target with no delay; OnMove then reports the points and frees
            // the label.
            _tween = GoKitLite.instance.positionTo(_transform, 0.4f, target, 0f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler(OnMove).getReference();
        }

        public void SetParent(Transform t)
        {
            _transform.SetParent(t, true);
        }

        protected void DoMove(Transform t)
        {
            _tween = GoKitLite.instance.positionTo(_transform, 0.4f, _target, 0.5f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler(OnMove).getReference();
        }

        protected void OnHide(Transform t)
		{
            // The field is cleared before the call, so each callback runs once, and the label is
            // freed only after it returns.
            System.Action cb = _hideCallback;
            _hideCallback = null;

            if (cb != null)
            {
                cb();
            }

            Free();
        }

        protected void OnMove(Transform t)
        {
            System.Action<int, int> cb = _moveCallback;
            _moveCallback = null;

            if(cb != null)
            {
                cb(points, rawPoints);
            }

			Free ();
		}
	}
