/*
 * Runs one level of a turn-based zombie shooting game in Unity. Initialize builds the grid, the
 * firing path, the HUD, the goals, zombie storage and per-section physics objects. Each shot then
 * passes through FireBullet, the CheckEndOfTurn coroutine, OnFireFinished, DoSpawn and the HUD
 * counter callbacks, until PrepareNextTurn gives control back to the player. Shots, area, rampage,
 * killed and spawned zombies and rewindable objects are snapshotted when a shot starts, so Rewind
 * can undo that one shot. Zombies are held both in a grid-indexed array and in an ordered list,
 * and the two must be kept in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;

public class LevelManager : MonoBehaviour 
{
	/// <summary>
	/// Highest number of active ragdolls kept after a turn. OnFireFinished hides the
	/// earliest-listed active ragdolls above this count.
	/// </summary>
	public const int zombieRagdollLimit = 2;

	/// <summary>
	/// Static, so it is shared across instances. Initialize resets it to false, and
	/// OnCollectCounters sets it when every goal is complete while shots remain.
	/// </summary>
	public static bool rampage { get; protected set; }
	/// <summary>
	/// These properties read and write through _data, so they can only be used after Initialize has
	/// assigned it.
	/// </summary>
	public Grid grid { get { return _data.grid; } set { _data.grid = value; } }
	public LevelSpawnManager spawnManager { get { return _data.spawnManager; } set { _data.spawnManager = value; } }
	/// <summary>
	/// Zombie goals and difficulty values are held on the spawn manager, so these properties need
	/// spawnManager to be set as well.
	/// </summary>
	public ZombieGoal[] zombieGoals { get { return _data.spawnManager.zombieGoals; } set { _data.spawnManager.zombieGoals = value; } }
	public LevelGoal[] levelGoals { get { return _data.levelGoals; } set { _data.levelGoals = value; } }
	public PlayerPath path { get { return _data.path; } set { _data.path = value; } }
	public LevelDifficultySettings difficultySettings { get { return _data.spawnManager.difficultySettings; } set { _data.spawnManager.difficultySettings = value; } }
	public float difficultyModifier { get { return _data.spawnManager.difficultyModifier; } set { _data.spawnManager.difficultyModifier = value; } }
	/// <summary>
	/// Fetched lazily from LevelItemSettings.settings and cached. It is fetched again whenever the
	/// cached reference tests false.
	/// </summary>
	public LevelItemSettings itemSettings 
	{
		get 
		{ 
			if (!_itemSettings)
			{
				_itemSettings = LevelItemSettings.settings; 
			}
			
			return _itemSettings; 
		}
	}

	/// <summary>
	/// This and the next two properties return the level data's value when it is set, and otherwise
	/// fall back to the item settings default.
	/// </summary>
	public Character characterPrefab 
	{
		get
		{
			if (_data.character != null)
			{
				return _data.character;
			}
			return itemSettings.defaultCharacter;
		}
	}
	public ThemeSettings themeSettings
	{
		get
		{
			if (_data.themeSettings != null)
			{
				return _data.themeSettings;
			}
			return itemSettings.defaultThemeSettings;
		}
	}
	public BonusSettings bonusSettings 
	{
		get
		{
			if (_data.bonusSettings != null)
			{
				return _data.bonusSettings;
			}
			return itemSettings.defaultBonusSettings;
		}
	}
	public bool disableExplosionPowerup { get { return _data.disableExplosionPowerup; } }
	public bool tutorialExplosionPowerup { get { return _data.tutorialExplosionPowerup; } }
	public bool freeContinues { get { return _data.freeContinues; } }

	/// <summary>
	/// The live instance that DoInitialize creates from characterPrefab. SetCharacter can replace
	/// it.
	/// </summary>
	public Character character { get; protected set; }
	
	public IGoal[] goals { get; protected set; }
	public SelectedPlayerPathPoint[] pathPoints { get; protected set; }
	public SelectablePowerup selectedPowerup { get; protected set; }

	/// <summary>
	/// totalShots is the sum of every path point's shots. shotsRemaining counts shots left across
	/// the whole level, and currentShots counts shots left at the current firing point.
	/// </summary>
	public int totalShots { get; protected set; }
	public int currentShots { get; protected set; }
	public int shotsRemaining { get; protected set; }
	public int currentArea { get; protected set; }
	/// <summary>
	/// Snapshots taken in FireBullet just before a shot is spent; Rewind copies them back.
	/// </summary>
	public int lastTurnShots { get; protected set; }
	public int lastTurnRemainingShots { get; protected set; }
	public int lastTurnArea { get; protected set; }
	
	public bool controlDisabled { get; protected set; }
	/// <summary>
	/// Set by FireBullet and cleared by OnFireFinished once the turn has settled.
	/// </summary>
	public bool turnInProgress { get; protected set; }
	/// <summary>
	/// True from PrepareNextTurn until the next FireBullet. Rewind clears it, so at most one rewind
	/// happens per turn.
	/// </summary>
	public bool rewindAvailable { get; protected set; }
	public EventSystem eventSystem { get; protected set; }

	[HideInInspector] public _TEMP_Hud hud;

	protected LevelData _data;
	protected LevelItemSettings _itemSettings;

	protected string _levelName;
	protected int _levelVersion;
	protected int _levelIndex;
	protected float _startTime;

	/// <summary>
	/// Maps a grid cell [x, y] (a zombie's point) to its zombie, with null for an empty cell.
	/// OnKillZombie and Rewind update it together with _orderedZombies.
	/// </summary>
	protected Zombie[,] _zombies;
	protected List<Zombie> _orderedZombies;
	/// <summary>
	/// Zombies killed during the current turn. They are kept until the next FireBullet releases
	/// their ragdolls, so Rewind can revive them.
	/// </summary>
	protected GRList<Zombie> _killedZombies;
	/// <summary>
	/// Zombies added since the last FireBullet cleared this list. OnFinishRewind recycles them.
	/// </summary>
	protected GRList<Zombie> _spawnedZombies;
	protected GRList<ZombieRagdoll> _zombieRagdolls;
	/// <summary>
	/// Physics objects grouped into one array per level section, indexed by area.
	/// _currentPhysicsObjects is the active window that the end-of-turn check waits on.
	/// </summary>
	protected LevelPhysicsObject[][] _physicsObjects;
	protected List<LevelPhysicsObject> _currentPhysicsObjects;
	/// <summary>
	/// Everything that FireBullet snapshots and Rewind restores. Destroyed entries are pruned at
	/// the next FireBullet.
	/// </summary>
	protected List<IRewindable> _rewindableObjects;
	protected Bullet _pathBullet;

	/// <summary>
	/// Number of zombies recycled because they fell behind the character. It is passed to the spawn
	/// manager on every section spawn.
	/// </summary>
	protected int _reclaimedZombies;
	protected bool _gameOver;
	protected bool _lastTurnRampage;

	protected ScreenBounds _screenBounds;
	protected Transform _cameraParent;

	protected ActiveTutorial _currentTutorial;

	public const int CONTINUE_SHOTS = 2;

	protected PowerupBoxSettings _boxSettings;
	protected BonusBox _bonusBox;
	
	/// <summary>
	/// These counters are reported in the continue, rewind and finish-level analytics events.
	/// </summary>
	protected int _continueCount;
	protected int _rewindCount;
	/// <summary>
	/// OnFinishMove proceeds only on the second call, because both the HUD counter collection and
	/// the camera animation report completion to it.
	/// </summary>
	protected int _finishMoveCounter;
	/// <summary>
	/// Set on the first call to LogLevelEvent, so only the first of QuitLevel, FinishGame or
	/// OnDestroy reports the result.
	/// </summary>
	protected bool _eventLogged;

	/// <summary>
	/// Must run once before play. _data is assigned first because nearly every property used
	/// afterwards reads through it. Zombie storage and the rewindable list are created before
	/// DoInitialize, which spawns the first zombies into them.
	/// </summary>
	public void Initialize(string levelName, int levelVersion, int levelIndex, LevelData data, SaveableObject[] objects, int startingArea, bool createGridBorders = false)
	{
		if (_TEMP_Progress.progress != null)
		{
			_TEMP_Progress.progress.onSyncSuccess += OnProgressSynced;
		}

		BulletBase.Initialize();

		_levelName = levelName;
		_levelVersion = levelVersion;
		_levelIndex = levelIndex;
		_data = data;

		// Zombie goals come first, then level goals. For example, 2 zombie goals and 1 level goal
		// give the zombie goals indices 0 and 1, and the level goal index 2.
		goals = new IGoal[zombieGoals.Length + levelGoals.Length];
		for (int i = 0; i < zombieGoals.Length; i++)
		{
			goals[i] = zombieGoals[i];
		}
		for (int i = 0; i < levelGoals.Length; i++)
		{
			goals[i + zombieGoals.Length] = levelGoals[i];
		}

		// Both values are reset here because rampage is static and the finish and continue paths
		// set timeScale to 0.
		rampage = false;
		Time.timeScale = 1f;

		Explosion.LoadParticle();
		Flame.LoadAssets();
		BloodEffect.LoadParticle();
		BloodMist.LoadParticle();
		BulletSparks.LoadParticle();
		HamburgerDestroyEffect.LoadParticle();

		// Subscribes to a static event. OnDestroy removes the handler so a destroyed manager is no
		// longer called.
		Explosion.onExplosion += OnExplosion;

		//input manager logs all events. pass total of 2 projectiles (player bullet + simulated bullet)
		InputManager.Initialize(2);

		SZ3Analytics.Init();
		spawnManager.LoadWeights(
            _levelName,
                themeSettings.spawnMarker);

		GameObject eventObj = new GameObject("EventSystem");
		eventSystem = eventObj.AddComponent<EventSystem>();
		eventObj.AddComponent<StandaloneInputModule>();
		eventObj.AddComponent<TouchInputModule>();

		_TEMP_Progress.StartLevel(Application.loadedLevel);

		grid.CreateMeshSections(themeSettings.collection, spawnManager.settings.segmentWidth);
		grid.GenerateColliders(0, createGridBorders);
		// Without grid borders, a single collider one unit thick is added with its centre half a
		// unit past half the physical height, and it spans physicalWidth plus one unit on each
		// side. For example, physicalHeight 10 puts its centre at y 5.5.
		if (!createGridBorders)
		{
			BlockColliderData colliderData = new BlockColliderData();
			colliderData.position = new Vector3(0f, spawnManager.settings.physicalHeight * 0.5f + 0.5f, 0f);
			colliderData.scale = new Vector3(spawnManager.settings.physicalWidth + 2, 1, 10);
			grid.CreateBlockCollider(colliderData, 0);
		}

		_data.destructibleGrid.Initialize(itemSettings.destructibleBlockPrefab, themeSettings.destructibleCollection, themeSettings.destructibleCollectionDestroyed);

		// The first level (index 0) passes 1 as the last argument and every other level passes 2.
		pathPoints = path.GeneratePath(themeSettings.firePoint, themeSettings.blockade, (_levelIndex==0)?1:2);

		_boxSettings = null;
		
		if (_boxSettings != null)
		{
			_boxSettings.manager = this;
			pathPoints[pathPoints.Length - 1].shots += _boxSettings.extraTurns;
		}

		_bonusBox = Instantiate(itemSettings.bonusBox, BonusBox.parkedPosition, Quaternion.identity);
		_bonusBox.Initialize(this);

		currentArea = startingArea;
		totalShots = 0;
		// For example, path points with 3, 2 and 4 shots give totalShots 9, and shotsRemaining
		// starts at 9.
		for (int j = 0; j < pathPoints.Length; j++)
		{
			totalShots += pathPoints[j].shots;
		}
		shotsRemaining = totalShots;

		hud.goals.Initialize(goals, hud.stars, OnCollectPoints);
		hud.points.Initialize(zombieGoals, levelGoals, Camera.main);
		hud.Initialize(this, goals, totalShots);

		hud.bonusRoulette.Initialize(this);
		hud.GetComponentInChildren<UIPowerupInGameManager>(true).Initialize(this);

		int goalTotal = 0;
		for (int i = 0; i < goals.Length; i++)
		{
			goalTotal += goals[i].amountNeeded;
		}
		// A threeStarPercent below 1 is replaced by 1.25. With 40 goal items needed in total, the
		// star marks become 40, RoundToInt(1.125 × 40) = 45 and 50.
		float maxThreeStar = (_data.threeStarPercent < 1f)?1.25f:_data.threeStarPercent;
		hud.stars.Initialize(goalTotal, Mathf.RoundToInt(Mathf.Lerp(1f, maxThreeStar, 0.5f) * goalTotal), Mathf.RoundToInt(maxThreeStar * goalTotal));

		// The value 40 only sets the starting capacity of these lists; they can grow beyond it.
		_zombies = new Zombie[spawnManager.settings.width, spawnManager.settings.height];
		_orderedZombies = new List<Zombie>(40);
		_killedZombies = new GRList<Zombie>(40);
		_spawnedZombies = new GRList<Zombie>(40);
		_zombieRagdolls = new GRList<ZombieRagdoll>(40);

		List<LevelPhysicsObject> physObjs = new List<LevelPhysicsObject>(objects.Length);
		_rewindableObjects = new List<IRewindable>(objects.Length);
		// Each matching component is added as its own rewindable entry. Objects with a
		// LevelPhysicsObject are also candidates for the section bucketing below.
		for (int i = 0; i < objects.Length; i++)
		{
			LevelPhysicsObject physObj = objects[i].GetComponent<LevelPhysicsObject>();
			if (physObj != null)
			{
				physObjs.Add(physObj);
				_rewindableObjects.Add(physObj);
			}

			RewindableObject rewindObj = objects[i].GetComponent<RewindableObject>();
			if (rewindObj != null)
			{
				_rewindableObjects.Add(rewindObj);
			}

			RewindableSaveableObject saveRewindObj = objects[i].GetComponent<RewindableSaveableObject>();
			if (saveRewindObj != null)
			{
				_rewindableObjects.Add(saveRewindObj);
			}
		}

		// Collection spawners are given the zombie goals before DoInitialize spawns the first
		// zombies.
		for (int i = 0; i < spawnManager.zombieSpawns.Length; i++)
		{
			spawnManager.zombieSpawns[i].CreateCollectionSpawner(zombieGoals);
		}

		for (int i = 0; i < levelGoals.Length; i++)
		{
			levelGoals[i].settings.SpawnItems(this, levelGoals[i]);
		}

		DoInitialize(startingArea);

		// startPos is the centre of the first section. For example, width 30, segmentWidth 10 and
		// scale 1 give x = -15 + 5 = -10, so the section centres are at -10, 0 and 10.
		Vector3 startPos = new Vector3(-spawnManager.settings.width * spawnManager.settings.scale * 0.5f + spawnManager.settings.segmentWidth * spawnManager.settings.scale * 0.5f, 0f, 0f);
		Vector3 size = new Vector3(spawnManager.settings.segmentWidth * spawnManager.settings.scale, spawnManager.settings.height * spawnManager.settings.scale, 1f);
		_physicsObjects = new LevelPhysicsObject[spawnManager.settings.segments][];
		for (int i = 0; i < _physicsObjects.Length; i++)
		{
			Bounds bounds = new Bounds(startPos + new Vector3(i * size.x, 0f, 0f), size);
			List<LevelPhysicsObject> section = new List<LevelPhysicsObject>(10);
			// An object that matches is removed from the pool and j is not advanced, so each
			// object goes into the first section its renderer bounds intersect and no other.
			// Objects that intersect no section are left out of every section.
			for (int j = 0; j < physObjs.Count; )
			{
				Bounds itemBounds = physObjs[j].itemRenderer.bounds;
				if (bounds.Intersects(itemBounds))
				{
					section.Add(physObjs[j]);
					physObjs.RemoveAt(j);
				}
				else
				{
					j++;
				}
			}

			_physicsObjects[i] = section.ToArray();
		}

		_currentPhysicsObjects = new List<LevelPhysicsObject>(30);
		// The starting section and the next two form the active window. For example, startingArea
		// 1 keeps sections 1 to 3 active and deactivates the others, except objects marked
		// dontDeactivate.
		int untilArea = startingArea + 3;
		for (int i = 0; i < _physicsObjects.Length; i++)
		{
			for (int j = 0; j < _physicsObjects[i].Length; j++)
			{
				if (i >= startingArea && i < untilArea)
				{
					_currentPhysicsObjects.Add(_physicsObjects[i][j]);
				}
				else if (!_physicsObjects[i][j].dontDeactivate)
				{
					_physicsObjects[i][j].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Creates the character, camera rig, background and first zombies. It depends on pathPoints,
	/// _zombies and the zombie lists that Initialize has already set up.
	/// </summary>
	protected void DoInitialize(int startingArea)
	{
		character = Instantiate<Character>(characterPrefab);
		LevelBaseSettings settings = spawnManager.settings;
		
		// The character is placed half a grid cell below the first path point.
		character.transform.position = pathPoints[0].position - new Vector3(0f, 0.5f * settings.scale, 0f);
		character.manager = this;
		
		Camera cam = Camera.main;
		Transform cameraParent = new GameObject("cameraParent").transform;
		_screenBounds = new ScreenBounds(spawnManager.settings, 15);
		_screenBounds.FrameCamera(pathPoints[currentArea].gridIndex, cam, cameraParent);
		// The framed world bounds are converted to screen space, with z spread to -0.5 to 0.5, to
		// limit the character's cursor.
		Vector3 min = cam.WorldToScreenPoint(_screenBounds.bounds.min);
		Vector3 max = cam.WorldToScreenPoint(_screenBounds.bounds.max);
		min.z = -0.5f;
		max.z = 0.5f;
		Bounds bounds = new Bounds();
		bounds.SetMinMax(min, max);
		character.SetCursorBounds(bounds);
		_cameraParent = cameraParent;

		cam.gameObject.AddComponent<CameraSpring>();
		cam.gameObject.AddComponent<CameraShake>();
		cam.gameObject.AddComponent<CameraScreenFlash>();
		cam.gameObject.AddComponent<CameraClamp>();

		GameObject background = new GameObject("_background");
		Background backgroundComp = background.AddComponent<Background>();
		backgroundComp.Create(cam, themeSettings.backgroundMaterial);

		if (themeSettings.backgroundParallax != null)
		{
			themeSettings.backgroundParallax.CreateParallaxObject(cam, spawnManager.settings);
		}

		// Three sections are spawned at the start, and every zombie is finalized straight away.
		SpawnSectionZombies(3, true, true);

		hud.goalSummary.IntroduceLevel(goals, character, _levelIndex, OnLevelIntroduced);
		_startTime = Time.time;

		// The shot count is taken from the first path point, not from pathPoints[currentArea].
		currentShots = pathPoints[0].shots;
		_currentTutorial = pathPoints[0].GetActiveTutorial(this);

		// When the theme has no decorations the method returns here, so the ambient loop and
		// shader warm-up below are not set up.
		if (themeSettings.decorations == null)
		{
			return;
		}

		for (int i = 0; i < themeSettings.decorations.Length; i++)
		{
			themeSettings.decorations[i].CreateData(this);
		}

		// Camera breathing starts at 0. DoChangeBreatheMultiplier animates it during camera moves.
		CameraBreathe.multiplier = 0f;
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.loop = true;
		source.clip = themeSettings.ambientLoop;
		source.volume = themeSettings.ambientLoopVolume;
		source.Play();

		//hopefully this will stop the shaders from hitching during explosions
		Shader.WarmupAllShaders();
	}

	private void OnDestroy()
	{
		if (_TEMP_Progress.progress != null)
		{
			_TEMP_Progress.progress.onSyncSuccess -= OnProgressSynced;
		}

		// This reports only if FinishGame or QuitLevel has not already logged the level.
		LogLevelEvent();

		Explosion.FreeParticle();
		Flame.FreeAssets();
		BloodEffect.FreeParticle();
		BloodMist.FreeParticle();
		BulletSparks.FreeParticle();
		HamburgerDestroyEffect.FreeParticle();

		SFXManager.StopAll();

		Explosion.onExplosion -= OnExplosion;
	}

	private void Update()
	{
		// The tutorial's Update returns true once it has finished, and the finished tutorial is
		// then dropped.
		if (_currentTutorial != null && _currentTutorial.Update())
		{
			_currentTutorial = null;
		}

		if (selectedPowerup != null)
		{
			selectedPowerup.UpdatePowerup(character.allowAiming, character.allowFiring);
		}

		if (hud.bonusRoulette.shown)
		{
			hud.bonusRoulette.UpdateInput();
		}
	}

	private void LateUpdate()
	{
		// Highlights are cleared and rebuilt every frame, after other scripts have updated the
		// bullets and goals.
		for (int i = 0; i < zombieGoals.Length; i++)
		{
			zombieGoals[i].ResetHighlightedZombies();
		}

		hud.points.UpdateTargetedZombies();

		List<BulletBase> bullets = BulletBase.activeBullets;

		for (int i = 0; i < _orderedZombies.Count; i++)
		{
			_orderedZombies[i].UpdateHighlighted();
			_orderedZombies[i].LookAtNearestBullet(bullets);
		}

		// Targeted zombies are cleared while the player aims, or when there is no path bullet or
		// it has left its path, but only if no powerup is selected.
		if ((character.aiming || _pathBullet == null || _pathBullet.offPath) && selectedPowerup == null)
		{
			hud.points.ClearTargetedZombies();
		}
	}

	public void QuitLevel()
	{
		LogLevelEvent();
	}

	public void SetCharacter(Character newCharacter)
	{
		character = newCharacter;
	}

	public void AddRewindable(IRewindable r)
	{
		_rewindableObjects.Add(r);
	}

	/// <summary>
	/// Starts a shot. It disables control and rewind, snapshots the turn state for Rewind, spends
	/// one shot, and starts the turn on every subsystem before CheckEndOfTurn waits for things to
	/// settle.
	/// </summary>
	public void FireBullet(Bullet b)
	{
		rewindAvailable = false;

		_pathBullet = b;
		controlDisabled = true;
		turnInProgress = true;
		lastTurnArea = currentArea;
		lastTurnRemainingShots = shotsRemaining;
		lastTurnShots = currentShots;
		_lastTurnRampage = rampage;

		spawnManager.StartTurn();
		hud.UseBullet();
		
		shotsRemaining--;
		currentShots--;

		_data.destructibleGrid.StartTurn();

		// Ragdolls from the previous turn are released here, so kills from earlier turns can no
		// longer be rewound.
		for (int i = 0; i < _killedZombies.Count; i++)
		{
			_killedZombies[i].ReleaseRagdoll();
		}
		_killedZombies.Clear();

		for (int i = 0; i < goals.Length; i++)
		{
			goals[i].StartTurn();
		}

		_spawnedZombies.Clear();

		// The index advances only when nothing is removed, so the entry after a removed one is not
		// skipped.
		for (int i = 0; i < _rewindableObjects.Count; )
		{
			if (_rewindableObjects[i].destroyed)
			{
				_rewindableObjects.RemoveAt(i);
				continue;
			}

			_rewindableObjects[i].StartTurn();
			i++;
		}

		for (int i = 0; i < _currentPhysicsObjects.Count; )
		{
			if (!_currentPhysicsObjects[i].gameObject.activeInHierarchy)
			{
				_currentPhysicsObjects.RemoveAt(i);
				continue;
			}
			
			i++;
		}

		LevelBaseSettings settings = spawnManager.settings;
		// This is the grid column of a point one cell left of and one unit above the character.
		// Zombies in columns to the left of it are recycled and counted in _reclaimedZombies. The
		// loop runs backwards so RemoveAt does not shift entries that are still to be visited.
		int screenFilterIndex = GridUtils.PointAtPosition(settings.width, settings.height, character.transform.position + new Vector3(-settings.scale, 1f, 0f), false, settings.scale).x;
		for (int i = _orderedZombies.Count - 1; i >= 0; i--)
		{
			if (_orderedZombies[i].point.x >= screenFilterIndex)
			{
				_orderedZombies[i].StartTurn();
				continue;
			}
			_orderedZombies[i].Recycle();
			_orderedZombies.RemoveAt(i);
			_reclaimedZombies++;
		}

		if (pathPoints[currentArea].firingPoint != null)
		{
			pathPoints[currentArea].firingPoint.SetShots(currentShots);
		}

		hud.ShowCounters();

		// The rest of the turn runs in this coroutine, which ends by calling OnFireFinished.
		StartCoroutine(CheckEndOfTurn());
	}

	/// <summary>
	/// Runs once the turn has settled. It resets goal highlights, trims ragdolls to the limit and
	/// then starts the spawn and area-advance sequence.
	/// </summary>
	public void OnFireFinished()
	{
		for (int i = 0; i < zombieGoals.Length; i++)
		{
			zombieGoals[i].ResetTurn();
		}

		hud.points.ClearTargetedZombies();

		for (int i = 0; i < _orderedZombies.Count; i++)
		{
			_orderedZombies[i].UpdateHighlighted();
		}

		turnInProgress = false;

		// The character celebrates when a single shot kills 6 or more zombies.
		if (_killedZombies.Count > 5)
		{
			character.Celebrate();
		}

		int ragdollCount = 0;
		// Ragdolls that Unity has destroyed are removed before the active ones are counted.
		for (int i = 0; i < _zombieRagdolls.Count; )
		{
			if (_zombieRagdolls[i] == null)
			{
				_zombieRagdolls.RemoveAt(i);
				continue;
			}
			
			if (_zombieRagdolls[i].gameObject.activeSelf)
			{
				ragdollCount++;
			}
			i++;
		}
		
		// The count becomes the number of ragdolls to hide. For example, 5 active ragdolls minus
		// the limit of 2 leaves 3, so the first 3 active ragdolls in list order are deactivated.
		ragdollCount -= zombieRagdollLimit;
		for (int i = 0; i < _zombieRagdolls.Count; i++)
		{
			if (ragdollCount <= 0)
			{
				break;
			}
			
			if (!_zombieRagdolls[i].gameObject.activeSelf)
			{
				continue;
			}
			
			_zombieRagdolls[i].gameObject.SetActive(false);
			ragdollCount--;
		}

		Spawn();
	}

	/// <summary>
	/// Called through each zombie's onKilled delegate. It empties the grid cell, moves the zombie
	/// from the ordered list to the killed list and keeps its ragdoll for trimming. The shake grows
	/// with the kills in this turn, so the third kill shakes by 0.3.
	/// </summary>
	public void OnKillZombie(Zombie z, int bonus, Vector3 bonusPosition)
	{
		hud.points.KillZombie(z, bonus, bonusPosition);
		_zombies[z.point.x, z.point.y] = null;
		_orderedZombies.Remove(z);
		_killedZombies.Add(z);

		CameraShake.Shake(new Vector2(0.1f * _killedZombies.Count, 0.1f * _killedZombies.Count), 0.1f, false);

		_zombieRagdolls.Add(z.ragdoll);
	}

	public void OnCollectPoints()
	{
		hud.stars.UpdatePoints(goals);
	}

	/// <summary>
	/// The continue prompt calls this. It restores time, grants CONTINUE_SHOTS, finalizes the
	/// zombies that DoFinishGame spawned without finalizing and reports the continue.
	/// </summary>
	public void Continue()
	{
		Time.timeScale = 1f;
		currentShots = CONTINUE_SHOTS;
		shotsRemaining = CONTINUE_SHOTS;

		if (pathPoints[currentArea].firingPoint != null)
		{
			pathPoints[currentArea].firingPoint.SetShots(currentShots);
		}

		PrepareNextTurn();

		hud.shotCounter.SetShots(shotsRemaining);
		hud.ShowHUD();
		_continueCount++;

		for (int i = 0; i < _orderedZombies.Count; i++)
		{
			_orderedZombies[i].FinalizeSpawn();
		}

		// Completion is the total goal count over the total needed. For example, 15 of 20 gives
		// 0.75.
		float count = 0f;
		float needed = 0f;
		for (int i = 0; i < goals.Length; i++)
		{
			count += goals[i].count;
			needed += goals[i].amountNeeded;
		}
		float completion = count / needed;

		// Each path point's pointIndex is appended as text and parsed as one number. For example,
		// 1, 0 and 2 give 102.
		StringBuilder sb = new StringBuilder(pathPoints.Length);
		for (int i = 0; i < pathPoints.Length; i++)
		{
			sb.Append(pathPoints[i].pointIndex);
		}
		ulong shotData = ulong.Parse(sb.ToString());
		SZ3Analytics.ContinueEvent(_levelIndex + 1, completion, !_TEMP_Progress.progress.unlockedContinue, shotData);

		_TEMP_Progress.progress.UseContinue();
	}

	/// <summary>
	/// Adds the shots to both the current firing point and the level total, then updates the firing
	/// point and the HUD.
	/// </summary>
	public void AddShots(int shots)
	{
		currentShots += shots;
		shotsRemaining += shots;

		if (pathPoints[currentArea].firingPoint != null)
		{
			pathPoints[currentArea].firingPoint.SetShots(currentShots);
		}

		hud.shotCounter.SetShots(shotsRemaining);
	}

	public void SelectPowerup(SelectablePowerup p)
	{
		selectedPowerup = p;
	}

	public void DeselectPowerup()
	{
		selectedPowerup = null;
	}

	public void UsePowerup()
	{

	}

	/// <summary>
	/// Undoes the last shot using the snapshot that FireBullet took. It does nothing unless
	/// PrepareNextTurn has enabled rewind since that shot.
	/// </summary>
	public void Rewind()
	{
		if (!rewindAvailable)
		{
			return;
		}
		rewindAvailable = false;

		_rewindCount++;

		// This stops any CheckEndOfTurn or DoSpawn coroutine that is still running, so the turn
		// cannot finish after its state has been restored.
		StopAllCoroutines();
		currentShots = lastTurnShots;
		shotsRemaining = lastTurnRemainingShots;
		hud.shotCounter.SetShots(shotsRemaining);
		if (pathPoints[lastTurnArea].firingPoint != null)
		{
			pathPoints[lastTurnArea].firingPoint.SetShots(currentShots);
		}

		spawnManager.Rewind();
		_data.destructibleGrid.Rewind();

		for (int i = 0; i < _orderedZombies.Count; i++)
		{
			_orderedZombies[i].Rewind();
		}

		// Killed zombies return to their cells. If a zombie spawned this turn already fills a
		// cell, that zombie plays its reverse spawn before the revived one takes the cell over.
		for (int i = 0; i < _killedZombies.Count; i++)
		{
			Zombie z = _killedZombies[i];
			z.Revive();
			if (_zombies[z.point.x, z.point.y] != null)
			{
				_zombies[z.point.x, z.point.y].PlayReverseSpawn();
			}
			_zombies[z.point.x, z.point.y] = z;
			_orderedZombies.Add(z);
		}
		_killedZombies.Clear();

		for (int i = 0; i < _rewindableObjects.Count; i++)
		{
			_rewindableObjects[i].Rewind();
		}

		for (int i = 0; i < goals.Length; i++)
		{
			goals[i].Rewind();
		}
		hud.goals.Refresh();

		// The HUD goals are reverted only when the shot being undone changed the rampage state.
		if (rampage != _lastTurnRampage)
		{
			rampage = _lastTurnRampage;
			hud.RevertGoals();
		}

		_screenBounds.collidersActive = false;
		controlDisabled = true;

		float countRewind = 0f;
		float neededRewind = 0f;
		for (int i = 0; i < goals.Length; i++)
		{
			countRewind += goals[i].count;
			neededRewind += goals[i].amountNeeded;
		}
		float completionRewind = countRewind / neededRewind;
		// The last value packs the area and the point index, so area 2 at point 3 gives 23.
		SZ3Analytics.RewindEvent(_levelIndex + 1, currentArea, completionRewind, !_TEMP_Progress.progress.unlockedRewind, currentArea * 10 + pathPoints[currentArea].pointIndex);
		_TEMP_Progress.progress.UseRewind();

		// If the shot did not advance the area, rewind finishes now. Otherwise the character walks
		// back and the camera returns, and OnFinishRewind runs when the camera arrives.
		if (currentArea == lastTurnArea)
		{
			OnFinishRewind();
		}
		else
		{
			float moveTime = character.Move(pathPoints[lastTurnArea].movePoints, null, true);
			_screenBounds.AnimateToFiringPoint(_cameraParent, pathPoints[lastTurnArea].gridIndex, moveTime + 0.5f, GoKitLiteEasing.Quadratic.EaseOut, OnFinishRewind);
			GoKitLite.instance.customAction(_cameraParent, moveTime + 0.5f, DoChangeBreatheMultiplier, 0f, GoKitLiteEasing.Quadratic.EaseInOut, false);
		}
	}

	/// <summary>
	/// Works out the grid indices of the current firing point and the next two, sums the goal
	/// progress, and asks the spawn manager to fill _zombies and _spawnedZombies. New zombies are
	/// then wired to OnKillZombie and appended to _orderedZombies.
	/// </summary>
	protected void SpawnSectionZombies(int count, bool moved, bool finalizeSpawns = true)
	{
		// int.MaxValue stands in for a firing point beyond the end of the path. For example, with
		// 4 path points and currentArea 3, the next and following indices both stay int.MaxValue.
		int currentFiringIndex = int.MaxValue;
		int nextFiringIndex = int.MaxValue;
		int followingFiringIndex = int.MaxValue;
		if (currentArea < pathPoints.Length)
		{
			currentFiringIndex = pathPoints[currentArea].gridIndex;
		}
		if (currentArea + 1 < pathPoints.Length)
		{
			nextFiringIndex = pathPoints[currentArea + 1].gridIndex;
		}
		if (currentArea + 2 < pathPoints.Length)
		{
			followingFiringIndex = pathPoints[currentArea + 2].gridIndex;
		}
		float cappedGoalCount = 0f;
		float needed = 0f;
		// Each goal's count is capped at its needed amount before summing. For example, 8 of 5 and
		// 2 of 5 give 7, not 10.
		for (int i = 0; i < zombieGoals.Length; i++)
		{
			cappedGoalCount += Mathf.Min(zombieGoals[i].count, zombieGoals[i].needed);
			needed += zombieGoals[i].needed;
		}
		spawnManager.SpawnSectionZombies(count, moved, _reclaimedZombies, shotsRemaining, cappedGoalCount, currentFiringIndex, nextFiringIndex, followingFiringIndex, _spawnedZombies, _zombies);
		for (int i = 0; i < _spawnedZombies.Count; i++)
		{
			_spawnedZombies[i].onKilled = OnKillZombie;
			_orderedZombies.Add(_spawnedZombies[i]);
		}
		// FinalizeSpawn is applied to every zombie in the ordered list, not only to the ones just
		// spawned.
		if (finalizeSpawns)
		{
			for (int i = 0; i < _orderedZombies.Count; i++)
			{
				_orderedZombies[i].FinalizeSpawn();
			}
		}
	}

	/// <summary>
	/// Waits one second, then up to 12 seconds more, for the character's move, bullets, flames, HUD
	/// point popups and active physics objects to settle.
	/// </summary>
	protected IEnumerator CheckEndOfTurn()
	{
		yield return new WaitForSeconds(1f);

		float targetMoveTime = Time.time;
		// The character moves on once the point's shots are spent and there is a later area.
		if (currentShots <= 0 && currentArea < pathPoints.Length - 1)
		{
			// targetMoveTime is pushed out by the duration that Move returns.
			targetMoveTime += character.Move(pathPoints[currentArea].movePoints, null, false);
		}
		float targetTime = Time.time + 12f;
		bool turnOver = false;
		while (Time.time < targetTime)
        {
            yield return 0;
            
            //bullets have not hit a wall yet
            if (Time.time < targetMoveTime)
            {
                turnOver = false;
            }
            else if (BulletBase.bulletsActive)
            {
                turnOver = false;
            }
            else if (Flame.activeFlames > 0)
            {
                turnOver = false;
            }
			else if (hud.points.activePoints > 0)
			{
				turnOver = false;
			}
            else
            {
                // Entries that Unity has destroyed are removed, inactive ones are skipped, and any
                // moving object keeps the turn open.
                int ind = 0;
                bool moving = false;
                while (ind < _currentPhysicsObjects.Count)
                {
                    if (!_currentPhysicsObjects[ind])
                    {
                        _currentPhysicsObjects.RemoveAt(ind);
                        continue;
                    }
                    
                    if (!_currentPhysicsObjects[ind].gameObject.activeInHierarchy)
                    {
                        ind++;
                        continue;
                    }
                    
                    if (_currentPhysicsObjects[ind].moving)
                    {
                        moving = true;
                        break;
                    }
                    
                    ind++;
                }

                if (moving)
                {
                    turnOver = false;
                }
                else if (!turnOver)
                {
                    turnOver = true;
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    break;
                }
            }
		}

		// When the 12 second limit is reached, a warning is logged and the turn still finishes.
		if (targetTime <= Time.time)
		{
			Debug.LogWarning("timed out");
		}

		OnFireFinished();
	}

	protected void Spawn()
	{
		StartCoroutine(DoSpawn(1.1f));
	}

	/// <summary>
	/// When the firing point's shots are used up, the level advances to the next area, or finishes
	/// after the last one. Otherwise one more section of zombies spawns where the player is.
	/// </summary>
	protected IEnumerator DoSpawn(float wait)
	{
		if (currentShots <= 0)
		{
			// The last area is judged from spawnManager.settings.areas, not from the length of
			// pathPoints.
			if (currentArea + 1 != spawnManager.settings.areas)
			{
				yield return new WaitForSeconds(wait);

				_screenBounds.collidersActive = false;

				currentArea++;
				SpawnSectionZombies(1, true, true);
				currentShots = pathPoints[currentArea].shots;
				_currentTutorial = pathPoints[currentArea].GetActiveTutorial(this);

				// The active window slides by one. The section two ahead of the new area is
				// switched on to match the three-section window that Initialize set up.
				int untilArea = currentArea + 2;
				if (untilArea < _physicsObjects.Length)
				{
					for (int i = 0; i < _physicsObjects[untilArea].Length; i++)
					{
						LevelPhysicsObject p = _physicsObjects[untilArea][i];
						
						if (p != null)
						{
							p.gameObject.SetActive(true);
							_currentPhysicsObjects.Add(p);
						}
					}
				}

				//spawn zombies before moving camera
				yield return 0;

				float time = 0f;
				_finishMoveCounter = 0;
				// Both the HUD counter collection and the camera animation call OnFinishMove, and
				// it proceeds after the second call.
				hud.CollectCounters(OnFinishMove);
				_screenBounds.AnimateToFiringPoint(_cameraParent, pathPoints[currentArea].gridIndex, time + 0.5f, GoKitLiteEasing.Back.EaseOut, OnFinishMove);
				GoKitLite.instance.customAction(_cameraParent, time + 0.5f, DoChangeBreatheMultiplier, 0f, GoKitLiteEasing.Quadratic.EaseInOut, false);
			}
			else
			{
				// In the last area, the counters are collected and then the game ends.
				hud.CollectCounters(() =>
				{
					StartCoroutine(DoFinishGame());
				});
			}
		}
		else
		{
			yield return new WaitForSeconds(wait);
			
			SpawnSectionZombies(1, false, true);
			CollectCounters();
		}
	}

	/// <summary>
	/// The level is won only if every goal is complete. A win stops time after 3 seconds and
	/// finishes the level. Otherwise two continue shots are prepared, and after 5 seconds time
	/// stops and the continue prompt is shown.
	/// </summary>
	protected IEnumerator DoFinishGame()
	{
		bool won = true;
		for (int i = 0; i < goals.Length; i++)
		{
			if (!goals[i].complete)
			{
				won = false;
				break;
			}
		}

		//player won the game, finish up
		if (won)
		{
			character.WinLevel();
           
            yield return new WaitForSeconds(3f);
            Time.timeScale = 0f;
		}
		//player didn't win, give him a chance to finish
		else
		{
			spawnManager.Continue();
			
			currentShots = CONTINUE_SHOTS;
			shotsRemaining = CONTINUE_SHOTS;

			// These zombies are left unfinalized here; Continue finalizes them if the player
			// accepts.
			SpawnSectionZombies(1, false, false);
			
			yield return new WaitForSeconds(5f);
			
			Time.timeScale = 0f;
			// The prompt calls Continue or LoseGame. FinishGame is not reached on this path.
			hud.ContinuePrompt(goals, _continueCount, Continue, LoseGame);
			yield break;
		}

		FinishGame(won);
	}

	/// <summary>
	/// Camera breathing ramps up over the first 20% of the tween, stays at full strength, and ramps
	/// down over the last 20%. For example, t = 0.1 gives 0.5, t = 0.5 gives 1, and t = 0.9 gives
	/// 0.5.
	/// </summary>
	protected void DoChangeBreatheMultiplier(Transform trans, float t)
	{
		if (t >= 0.2f)
		{
			if (t <= 0.8f)
			{
				CameraBreathe.multiplier = 1f;
				return;
			}
			CameraBreathe.multiplier = (1f - t) / 0.2f;
			return;
		}
		CameraBreathe.multiplier = t / 0.2f;
	}

	/// <summary>
	/// The shot counters are zeroed before the loss is finished and logged.
	/// </summary>
	protected void LoseGame()
	{
		currentShots = 0;
		shotsRemaining = 0;
		FinishGame(false);
	}

	protected void OnLevelIntroduced()
	{
		hud.ShowHUD();
		character.LevelStart();
	}

	protected void FinishGame(bool won)
	{
		hud.FinishGame(won);
		_gameOver = true;
		LogLevelEvent();
	}

	/// <summary>
	/// On the second call, physics objects whose right edge lies more than 1.5 cells left of the
	/// new firing point are deactivated. Goal counting then continues.
	/// </summary>
	protected void OnFinishMove()
	{
		_finishMoveCounter++;
		if (_finishMoveCounter < 2)
		{
			return;
		}
		_finishMoveCounter = 0;

		LevelBaseSettings settings = spawnManager.settings;
		float lineX = GridUtils.PositionAtIndex(settings.width, settings.height, pathPoints[currentArea].gridIndex, settings.scale).x - settings.scale * 1.5f;
		for (int i = 0; i < _currentPhysicsObjects.Count; i++)
		{
			Bounds itemBounds = _currentPhysicsObjects[i].itemRenderer.bounds;
			if (itemBounds.max.x < lineX)
			{
				_currentPhysicsObjects[i].gameObject.SetActive(false);
			}
		}

		OnCollectCounters();
	}

	protected void CollectCounters()
	{
		hud.CollectCounters(OnCollectCounters);
	}

	/// <summary>
	/// A rampage starts only when it is not already running, shots remain and every goal is
	/// complete. In every other case goal counting goes straight on.
	/// </summary>
	protected void OnCollectCounters()
	{
		if (rampage)
		{
			OnCountGoals();
			return;
		}

		if (shotsRemaining == 0)
		{
			OnCountGoals();
			return;
		}

		for (int i = 0; i < goals.Length; i++)
		{
			if (!goals[i].complete)
			{
				OnCountGoals();
				return;
			}
		}

		rampage = true;
		hud.CompleteGoals();
		hud.Rampage(OnCountGoals);
	}

	/// <summary>
	/// The last-stand sequence runs only in the final area while its full shot count is untouched,
	/// which is the turn when the character arrives there.
	/// </summary>
	protected void OnCountGoals()
	{
		if (currentArea != spawnManager.settings.areas - 1 || currentShots != pathPoints[currentArea].shots)
		{
			PrepareNextTurn();
			return;
		}

		hud.lastStand.LastStand(PrepareNextTurn);
	}

	/// <summary>
	/// Zombies that Unity has destroyed or that are inactive are skipped.
	/// </summary>
	protected void OnExplosion(Vector3 position)
	{
		for (int i = 0; i < _orderedZombies.Count; i++)
		{
			if (!_orderedZombies[i] || !_orderedZombies[i].gameObject.activeSelf)
			{
				continue;
			}
			_orderedZombies[i].ExplosionReaction(position);
		}
	}

	/// <summary>
	/// Gives control back to the player. Zombies left of the character's filter column are hidden
	/// here, and the next FireBullet recycles them.
	/// </summary>
	protected void PrepareNextTurn()
	{
		_screenBounds.collidersActive = true;
		controlDisabled = false;
		character.Aim();

		LevelBaseSettings settings = spawnManager.settings;
		int screenFilterIndex = GridUtils.PointAtPosition(settings.width, settings.height, character.transform.position + new Vector3(-settings.scale, 1f, 0f), false, settings.scale).x;
		int count = 0;
		for (int i = 0; i < _orderedZombies.Count; i++)
		{
			if (_orderedZombies[i].point.x < screenFilterIndex)
			{
				_orderedZombies[i].gameObject.SetActive(false);
				count++;
			}
		}

		rewindAvailable = true;
		// The rewind tutorial appears from level index 4 onwards, while rewind is not yet
		// unlocked, when at least two zombies were hidden.
		if (_levelIndex >= 4 && !_TEMP_Progress.progress.unlockedRewind && count >= 2)
		{
			hud.RewindTutorial();
		}
		if (_boxSettings != null)
		{
			_boxSettings.ReclaimBoxes(Camera.main);
		}
	}

	/// <summary>
	/// Recycles the zombies spawned during the undone turn. If the area had advanced, it switches
	/// off the section that DoSpawn turned on and restores lastTurnArea.
	/// </summary>
	protected void OnFinishRewind()
	{
		for (int i = 0; i < _spawnedZombies.Count; i++)
		{
			_orderedZombies.Remove(_spawnedZombies[i]);
			_spawnedZombies[i].Recycle();
		}

		_spawnedZombies.Clear();
		
		_screenBounds.collidersActive = true;
		controlDisabled = false;
		
		if (currentArea == lastTurnArea)
		{
			return;
		}
		
		int untilArea = currentArea + 2;
		if (untilArea < _physicsObjects.Length)
		{
			for (int i = 0; i < _physicsObjects[untilArea].Length; i++)
			{
				LevelPhysicsObject p = _physicsObjects[untilArea][i];

				if (p == null)
				{
					continue;
				}
				
				p.gameObject.SetActive(false);
				_currentPhysicsObjects.Remove(p);
			}
		}
		
		currentArea = lastTurnArea;
	}

	protected void GenerateShadows()
	{
		// Builds a shadow mesh from the grid using the theme's lighting angle and shows it 5 units
		// toward the camera.
		Mesh shadowMesh = grid.GenerateShadows(new Color(0.2f, 0.2f, 0.6f, 0f), themeSettings.lightingAngle, 7.5f);

		GameObject obj = new GameObject("shadows");
		obj.transform.position += new Vector3(0f, 0f, -5f);
		Material mat = new Material(Shader.Find("Lighting/Platform_Shadow"));
		obj.AddComponent<MeshFilter>().sharedMesh = shadowMesh;
		obj.AddComponent<MeshRenderer>().sharedMaterial = mat;
	}

	protected void GenerateCastShadowMesh()
	{
		// A single quad the size of the grid, centred on the origin. Its vertices are top-left,
		// top-right, bottom-left and bottom-right, split into two triangles.
		float left = grid.width * -0.5f;
		float right = grid.width * 0.5f;
		float up = grid.height * 0.5f;
		float down = grid.height * -0.5f;

		Mesh mesh = new Mesh();

		float depth = 0f;
		mesh.vertices = new[]
		{
			new Vector3(left, up, depth),
			new Vector3(right, up, depth),
			new Vector3(left, down, depth),
			new Vector3(right, down, depth)
		};
		mesh.triangles = new[]
		{
			0, 1, 2,
			2, 1, 3
		};

		Material mat = new Material(Shader.Find("Lighting/Cast_Shadow"));
		mat.color = new Color(0.2f, 0.2f, 0.6f, 0f);

		float degrees = themeSettings.lightingAngle;
		// The lighting angle is in degrees. For example, 0 gives (0, 1, 0) and 90 gives (1, 0, 0).
		// It is set as a global shader vector.
		Vector3 lighting = new Vector3(Mathf.Sin(degrees * Mathf.Deg2Rad), Mathf.Cos(degrees * Mathf.Deg2Rad), 0f);
		Shader.SetGlobalVector("_LightingDirection", lighting);

		GameObject go = new GameObject("castShadows");
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = mat;
		go.transform.position = new Vector3(0f, 0f, 2.75f);
	}

	/// <summary>
	/// Marks the level as logged even when it returns early, so later calls never report.
	/// </summary>
	protected void LogLevelEvent()
	{
		if (_eventLogged)
		{
			return;
		}
		_eventLogged = true;

		if (!_TEMP_Progress.initialized)
		{
			return;
		}

		// The result is reported only once at least half the shots have been spent. For example, 6
		// of 10 shots remaining gives 0.6, and nothing is reported.
		float percentShotsRemaining = (float)shotsRemaining / (float)totalShots;
		if (percentShotsRemaining > 0.5f)
		{
			return;
		}
		
		float totalCount = 0f;
        float totalRawCount = 0f;
        float cappedCount = 0f;
		float totalNeeded = 0f;
        for (int i = 0; i < goals.Length; i++)
        {
            totalCount += goals[i].count;
            totalRawCount += goals[i].rawCount;
            cappedCount += Mathf.Min(goals[i].amountNeeded, goals[i].count);
            totalNeeded += goals[i].amountNeeded;
        }
        // score can exceed 1 because goal counts are not capped here; completion uses counts
        // capped at amountNeeded, so it never exceeds 1.
        float score = totalCount / totalNeeded;
        float rawCompletion = totalRawCount / totalNeeded;
        float completion = cappedCount / totalNeeded;
        
        LevelEndData endData = _TEMP_Progress.FinishLevel(_levelIndex, completion, score);
        
        StringBuilder sb = new StringBuilder(pathPoints.Length);
        for (int i = 0; i < pathPoints.Length; i++)
        {
            sb.Append(pathPoints[i].pointIndex);
        }
        ulong shotData = ulong.Parse(sb.ToString());
        
        float duration = Time.time - _startTime;
        
        SZ3Analytics.FinishLevelEvent(_levelIndex + 1, _gameOver, score, completion, rawCompletion, _continueCount, _rewindCount, duration, shotData);

		// Star counting for a first completion uses the same thresholds as the HUD. For example,
		// with maxThreeStar 1.25, a score of 1.2 beats 1.125 and earns 2 stars.
		if (endData.firstCompletion)
        {
            int stars = 1;
            float maxThreeStar = (_data.threeStarPercent < 1f)?1.25f:_data.threeStarPercent;
            float twoStarThreshold = Mathf.Lerp(1f, maxThreeStar, 0.5f);
            if (score > twoStarThreshold)
            {
                stars++;
            }
            if (score > maxThreeStar)
            {
                stars++;
            }
            SZ3Analytics.AddWinEvent(_levelIndex + 1, endData.foo95Attempts, endData.attempts, score, _continueCount, _rewindCount, stars, shotData);
        }
	}

	/// <summary>
	/// When synced progress puts the current level below this one, the menu scene is loaded.
	/// </summary>
	protected void OnProgressSynced()
	{
		if (_TEMP_Progress.progress.currentLevel < _levelIndex)
		{
			Application.LoadLevel("menu");
		}
	}
}
