/*
 * Turns zombie kills and goal item pickups into floating score labels. Initialize indexes zombie
 * goals by zombie name and level goals by item name, and only names found there earn points.
 * Targeted zombies get a preview label that UpdateTargetedZombies creates or updates. KillZombie
 * passes that label, or a new one, to the goal's display to collect, plus a bonus label when there
 * is a bonus. World positions go through the camera's viewport into this RectTransform's rect
 * before a label is placed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

	public class UIPointManager : MonoBehaviour
	{
        public UIPointDisplay pointDisplay;
        public UIPointDisplay bonusDisplay;
        public SoundCollection pointSounds;

        /// <summary>
        /// Labels currently taken from both pools.
        /// </summary>
        public int activePoints { get { return pointDisplay.recycler.activeObjectCount + bonusDisplay.recycler.activeObjectCount; } }
		
		protected Camera _mainCamera;
        protected Rect _bounds;

        protected Dictionary<string, ZombieGoal> _zombieGoals;
		protected Dictionary<string, LevelGoal> _levelGoals;
		protected GRList<Zombie> _targetedZombies;

        protected Transform _transform;

		void Awake()
		{
			_transform = transform;
			// Each pool is created with 15 labels; the bonus pool is used only for bonus labels in
			// KillZombie.
			pointDisplay.CreateRecycler (15);
            bonusDisplay.CreateRecycler(15);
			pointSounds.LoadToManager ();

			_targetedZombies = new GRList<Zombie> (30);
		}

        void Start()
        {
            // Used with GRUtils.TransformNormalizedRectCoordinates to turn viewport coordinates
            // into label positions.
            _bounds = (_transform as RectTransform).rect;
        }

        void OnDestroy()
        {
			pointDisplay.DestroyRecycler ();
            bonusDisplay.DestroyRecycler();
			pointSounds.UnloadFromManager ();
		}

        public void Initialize(ZombieGoal[] goals, LevelGoal[] levelGoals, Camera main)
        {
            // Dictionary.Add throws on a duplicate key, so two goals with the same zombie or item
            // name make Initialize fail.
            _zombieGoals = new Dictionary<string, ZombieGoal>(goals.Length);
			_levelGoals = new Dictionary<string, LevelGoal> (levelGoals.Length);

            _mainCamera = main;

            for(int i = 0; i < goals.Length; i++)
            {
                _zombieGoals.Add(goals[i].settings.zombie.name, goals[i]);
            }

			for(int i = 0; i < levelGoals.Length; i++)
			{
				_levelGoals.Add (levelGoals[i].settings.item.name, levelGoals[i]);
			}
        }

        public void TargetZombie(Zombie z)
        {
            // Zombies with no goal, or already targeted, are skipped, so each zombie is in the
            // list at most once.
            if(!_zombieGoals.ContainsKey(z.name) || z.targeted)
            {
                return;
            }

            z.targeted = true;
            _targetedZombies.Add(z);
        }

        public void ClearTargetedZombies()
        {
			if (_targetedZombies.Count == 0) 
			{
				return;
			}

            // Resets the flags so the zombies can be targeted again; their preview labels are not
            // freed here.
            for(int i = 0; i < _targetedZombies.Count; i++)
            {
                _targetedZombies[i].targeted = false;
            }

            _targetedZombies.Clear();
        }

        public void UpdateTargetedZombies()
        {
            for (int i = 0; i < _targetedZombies.Count; i++)
            {
                Zombie z = _targetedZombies[i];

                // Destroyed Unity objects compare equal to null, so removed or inactive zombies
                // are skipped but stay listed until ClearTargetedZombies.
                if(z == null || !z.gameObject.activeSelf)
                {
                    continue;
                }

                var goal = _zombieGoals[z.name];
                goal.HighlightZombie();

                if (z.pointDisplay != null)
                {
                    // Existing labels show base plus highlighted points: points 10,
                    // highlightedPoints 5 and multiplier 2 give "+30", while a new label starts at
                    // base points only, "+20".
                    z.pointDisplay.SetPoints(goal.points + goal.highlightedPoints, z.multiplier);
                }
                else
                {
                    Vector2 rectPosition = GRUtils.TransformNormalizedRectCoordinates(_mainCamera.WorldToViewportPoint(z.GetPointsPosition()), _bounds);

                    z.pointDisplay = pointDisplay.GetNext(_transform, rectPosition, Quaternion.identity) as UIPointDisplay;
                    z.pointDisplay.Show(goal.points, z.multiplier, goal.settings.color);
                }
            }
        }

        public void KillZombie(Zombie z, int bonus, Vector3 bonusPosition)
        {
            if(!_zombieGoals.ContainsKey(z.name))
            {
                return;
            }

            var goal = _zombieGoals[z.name];
            goal.KillZombie();

            // A zombie with a preview label hands that label over, so the value shown while it was
            // targeted becomes the collected one.
            if(z.pointDisplay != null)
            {
                goal.display.CollectPoints(z.pointDisplay, goal.points, z.multiplier);
            }
            else
            {
                Vector2 rectPosition = GRUtils.TransformNormalizedRectCoordinates(_mainCamera.WorldToViewportPoint(z.GetPointsPosition()), _bounds);

                UIPointDisplay d = pointDisplay.GetNext(_transform, rectPosition, Quaternion.identity) as UIPointDisplay;
                goal.display.CollectPoints(d, goal.points, z.multiplier, goal.settings.color);
            }

            // The bonus label uses multiplier 1 and its own screen position.
            if(bonus > 0)
            {
                Vector2 rectPosition = GRUtils.TransformNormalizedRectCoordinates(_mainCamera.WorldToViewportPoint(bonusPosition), _bounds);

                UIPointDisplay d = bonusDisplay.GetNext(_transform, rectPosition, Quaternion.identity) as UIPointDisplay;
                goal.display.CollectPoints(d, bonus, 1, goal.settings.color);
            }
		}

		public void CollectGoalItem(LevelGoalItem i, int points)
		{
			if(!_levelGoals.ContainsKey(i.name))
			{
				return;
			}

			LevelGoal g = _levelGoals [i.name];

			Vector2 rectPosition = GRUtils.TransformNormalizedRectCoordinates(_mainCamera.WorldToViewportPoint(i.transform.position), _bounds);

			AddPoints (g, points, rectPosition);
		}

        /// <summary>
        /// pos is used as given, so it must already be in the same space as the converted positions
        /// used elsewhere in this class.
        /// </summary>
        public void AddPoints(ZombieGoal g, int points, Vector3 pos)
        {
			UIPointDisplay d = pointDisplay.GetNext(transform, pos, Quaternion.identity) as UIPointDisplay;
			g.display.CollectPoints(d, points, 1, g.settings.color);
        }

		public void AddPoints(LevelGoal i, int points, Vector3 pos)
		{
			UIPointDisplay d = pointDisplay.GetNext(transform, pos, Quaternion.identity) as UIPointDisplay;
			i.display.CollectPoints(d, points, 1, i.settings.color);
		}
	}
