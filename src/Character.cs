/*
 * Drives a player character that aims and fires bullets from touch input and walks or climbs along
 * paths, with its animation handled by a separate CharacterAnimation component. Awake builds the
 * reticule and registers the character with its LevelManager, and Update then runs the aiming loop
 * each frame. A touch that begins and is dragged more than 4 units from the fire point aims the
 * weapon, the path drawer and the reticule. A release after half a second fires a bullet, followed
 * by coroutines for the muzzle flash, the shell ejection and a one-second reload lock. Move hands
 * path points to CharacterMover, whose step events come back through MoverEvent as sounds and
 * camera kicks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Resources folder prefix that character prefabs are loaded from, joined directly to a
    /// character name.
    /// </summary>
    public const string charactersDirectory = "Characters/";

    public Transform reticule;
    public Bullet bulletPrefab;
    public LineRenderer laserPrefab;
    public LevelManager manager;
    /// <summary>
    /// Number of bounces drawn; Awake creates reflections + 1 laser segments.
    /// </summary>
    public int reflections;
    public Vector3 firePoint;
    public Transform weapon;
    public AnimationCurve weaponDistanceCurve;
    public float maxWeaponDistance;
    public Animation weaponAnim;
    public CharacterAnimation characterAnimation;
    public string displayName;
    public Color drawColor;
    public Sprite sprite;
    public CharacterMover mover;
    public Animator muzzleFlash;
    public bool reactToExplosions;
    public SoundCollection playerSounds;
    public SoundCollection weaponSounds;
    /// <summary>
    /// Animator state names, one of which is picked at random by Celebrate.
    /// </summary>
    public string[] celebrations;
    public string[] levelWinCelebrations;
    public bool ejectShellUp;
    public Transform shellPosition;
    public RecycleableObject shell;
    public float shellEjectionTime;
    public float shellEjectionVelocity;

    [HideInInspector]
    public bool allowAiming = true;
    [HideInInspector]
    public bool allowFiring = true;

    protected Plane _raycastPlane;
    protected bool _background;
    protected LineRenderer[] _lasers;
    protected MaterialFader _laserFader;
    protected bool _moving;
    protected Zombie _nextZombie;
    protected Vector3 _nextZombiePosition;
    protected bool _reloading;
    protected Transform _transform;
    protected bool _touched;
    /// <summary>
    /// History of aim directions (10 slots); the aim and the shot read the last slot, not the
    /// freshly computed direction.
    /// </summary>
    protected Vector3[] _previousTouchDirections;
    protected Bounds _cursorBounds;
    /// <summary>
    /// Seconds the current touch has been held; a release under 0.5 s does not fire.
    /// </summary>
    protected float _holdTime;
    /// <summary>
    /// True while a second touch holds the reticule in place, freezing the aim direction.
    /// </summary>
    protected bool _locked;
    protected BulletPathDrawer _drawer;
    /// <summary>
    /// Flips after every mover event so footstep and ladder sounds alternate left and right.
    /// </summary>
    protected bool _soundToggle;

    /// <summary>
    /// Set false when a bullet is fired and set back to true only by Aim().
    /// </summary>
    public bool aiming { get; protected set; }

    /// <summary>
    /// The spacing of the arrow
    /// </summary>
    public float snapIncrement = 2f;

    /// <summary>
    /// The depth the player should be when the camera detects a slide
    /// </summary>
    public float slideDepth = -7;

    /// <summary>
    /// The depth the player should be when the camera detects a climb
    /// </summary>
    public float climbDepth = -7;

    /// <summary>
    /// Returns null for a null or empty name; otherwise loads the prefab at charactersDirectory + n
    /// and takes its Character component.
    /// </summary>
    public static Character LoadCharacter(string n)
    {
        if (string.IsNullOrEmpty(n))
        {
            return null;
        }

        return (Resources.Load(charactersDirectory + n) as GameObject).GetComponent<Character>();
    }

    public static Character[] LoadCharacterList()
    {
        // Index 0 of the result is left null so callers get a leading "no character" entry; e.g. 3
        // prefabs give an array of 4 with them at 1..3.
        Character[] chars = Resources.LoadAll<Character>(charactersDirectory);
        Character[] loadedChars = new Character[chars.Length + 1];

        loadedChars[0] = null;

        for(int i = 1; i < loadedChars.Length; i++)
        {
            loadedChars[i] = chars[i - 1];
        }

        return loadedChars;
    }

    protected void Awake()
    {
        weaponSounds.LoadToManager();
        shell.CreateRecycler(true);
        _transform = transform;
        _raycastPlane = new Plane(Vector3.back, Vector3.zero);

        // One line renderer per segment, so reflections = 2 gives 3 lasers.
        _lasers = new LineRenderer[reflections + 1];

        if(reticule == null)
        {
            reticule = (Instantiate(Resources.Load("UI/reticle")) as GameObject).transform;
        }

        Material[] laserMaterials = new Material[_lasers.Length + 1];
        // Alpha falls evenly across the segments: with 3 lasers dimStep is 1/3, so segment 0 fades
        // 1 to 2/3, segment 1 from 2/3 to 1/3, and segment 2 from 1/3 to 0.
        float dimStep = 1f / _lasers.Length;

        for(int i = 0; i < _lasers.Length; i++)
        {
            _lasers[i] = Instantiate(laserPrefab);
            laserMaterials[i] = _lasers[i].material;
            float newDim = (_lasers.Length - i) * dimStep;

            _lasers[i].SetColors(new Color(1, 1, 1, newDim), new Color(1, 1, 1, newDim - dimStep));
        }
        
        // The extra final slot holds the reticule's material so it fades together with the lasers.
        laserMaterials[laserMaterials.Length - 1] = reticule.GetComponent<Renderer>().material;

        _laserFader = new MaterialFader(laserMaterials, "_Intensity", 0.5f);

        _previousTouchDirections = new Vector3[10];

        aiming = true;

        muzzleFlash.gameObject.SetActive(false);

        if(manager != null)
        {
            manager.SetCharacter(this);
        }

        // Paired with the removal in OnDestroy so the static event never calls into a destroyed
        // character.
        Explosion.onExplosion += ExplosionReaction;
    }

    protected void OnDestroy()
    {
        weaponSounds.UnloadFromManager();
        shell.DestroyRecycler();
        Explosion.onExplosion -= ExplosionReaction;
    }

    protected void Update()
    {
        // The path drawer is built lazily on the first Update because it needs manager.hud; the
        // fader is then rebuilt over the drawer and reticule materials.
        if(_drawer == null)
        {
            _drawer = bulletPrefab.bulletMoveSettings.GetPathDrawer(_transform, bulletPrefab, manager.hud.points);

            _laserFader = new MaterialFader(new Material[] { _drawer.material, reticule.GetComponent<Renderer>().material }, "_Intensity", 0.5f);
        }

        // Runs before any early return so fades keep progressing even while aiming is blocked.
        _laserFader.Update();

        // Returning here and on reload leaves the IK and look targets untouched; the later returns
        // come after they are zeroed, so the arm and head relax.
        if(!allowAiming)
        {
            return;
        }

        if(_reloading)
        {
            return;
        }

        characterAnimation.targetIkValue = 0;
        characterAnimation.targetLookValue = 0;

        if(manager.controlDisabled)
        {
            return;
        }

        if (manager.selectedPowerup != null)
        {
            return;
        }
        
        // Only the first input is used, and only when nothing else has caught it.
        if (!InputManager.inputs[0].uncaught)
        {
            return;
        }

        // A new touch resets the hold timer and unlocks the aim; the HUD buttons hide while
        // aiming.
        if(InputManager.inputs[0].inputPhase == InputPhase.BEGAN)
        {
            _holdTime = 0f;
            _touched = true;
            _locked = false;

            manager.hud.HideButtons();
        }
        
        // Stops when there is no input or the touch was cancelled by coming too close to the
        // character.
        if(InputManager.inputs[0].inputPhase == InputPhase.NONE || !_touched)
        {
            return;
        }

        // A live, uncaught second input locks the reticule, so the first touch can be released
        // without moving the aim.
        _locked = InputManager.inputs[1].inputPhase != InputPhase.ENDED && InputManager.inputs[1].uncaught;

        Vector3 laserStart = transform.TransformPoint(firePoint);
        Vector3 intersectPoint;
        Vector3 dir;

        if (!_locked)
        {
            float t;
            Ray touchRayInCameraSpace = InputManager.inputs[0].cameraRay;
            // The touch ray is intersected with the z = 0 plane to get a world aim point.
            _raycastPlane.Raycast(touchRayInCameraSpace, out t);

            intersectPoint = touchRayInCameraSpace.GetPoint(t);
            dir = (intersectPoint - laserStart).normalized;

            // Each slot takes its neighbour's value and the new direction enters slot 0; the aim
            // then uses the last slot's value.
            for (int i = 1; i < _previousTouchDirections.Length; i++)
            {
                _previousTouchDirections[i] = _previousTouchDirections[i - 1];
            }

            _previousTouchDirections[0] = dir;

            dir = _previousTouchDirections[_previousTouchDirections.Length - 1];

            // Releasing within 4 units (16 squared) of the fire point cancels the aim, returns to
            // idle and shows the buttons again.
            if(Vector3.SqrMagnitude(laserStart - intersectPoint) < 16f)
            {
                _touched = false;
                characterAnimation.Idle();
                manager.hud.ShowButtons();
                return;
            }
        }
        else
        {
            intersectPoint = reticule.position;
            dir = _previousTouchDirections[_previousTouchDirections.Length - 1];
        }

        characterAnimation.targetIkValue = 1;
        characterAnimation.targetLookValue = 1;
        characterAnimation.targetLookPoint = intersectPoint;

        // The laser and reticule fade in only once the head has nearly finished turning toward the
        // aim point.
        if(characterAnimation.lookWeight > 0.95f)
        {
            _laserFader.SetValue(1);
        }

        // Angle from straight up, 0 to 180; divided by 180 it indexes the distance curve, e.g.
        // aiming horizontally gives 90 and curve input 0.5.
        float mainRotation = Vector3.Angle(Vector3.up, dir);
        float weaponDistance = weaponDistanceCurve.Evaluate(mainRotation / 180f) * maxWeaponDistance;

        Vector3 weaponTip = laserStart + (dir * (weaponDistance + characterAnimation.weapon.muzzleOffset));

        weapon.right = dir;
        weapon.localPosition = firePoint + (dir * weaponDistance);

        // The reticule sits on the aim line at the same distance as the touch point.
        reticule.position = laserStart + (dir * Vector3.Distance(laserStart, intersectPoint));

        _drawer.Draw(weaponTip, reticule.position);

        characterAnimation.Aim(mainRotation);
        
        _holdTime += Time.deltaTime;

        if (InputManager.inputs[0].inputPhase == InputPhase.ENDED)
        {
            manager.hud.ShowButtons();
            _touched = false;

            // Short taps or disabled firing only return to idle; only a hold of 0.5 s or more
            // fires.
            if (_holdTime < 0.5f || !allowFiring)
            {
                characterAnimation.Idle();
            }
            else
            {
                characterAnimation.targetIkValue = 1;
                characterAnimation.targetLookValue = 1;
                aiming = false;
                Bullet bullet = Instantiate(bulletPrefab);

                manager.FireBullet(bullet);
                SFXManager.PlaySound("bullet_fire");

                // If the bullet no longer exists after being handed to the manager, nothing more
                // is done for this shot.
                if (bullet == null)
                {
                    return;
                }

                // Muzzle position is recomputed from the stored direction the same way as
                // weaponTip above.
                float angle = Vector3.Angle(Vector3.up, _previousTouchDirections[_previousTouchDirections.Length - 1]);
                float wepDist = weaponDistanceCurve.Evaluate(angle / 180f) * maxWeaponDistance;
                Vector3 muzzlePosition = laserStart + (_previousTouchDirections[_previousTouchDirections.Length - 1] * (wepDist + characterAnimation.weapon.muzzleOffset));

                bullet.Fire(muzzlePosition, _previousTouchDirections[_previousTouchDirections.Length - 1], GridUtils.GetGridBounds(manager.grid.width, manager.grid.height), _drawer);
                // The camera kick points opposite the shot, scaled by 100.
                StartCoroutine(MuzzleFlash(-_previousTouchDirections[_previousTouchDirections.Length - 1] * 100));
                StartCoroutine(ShellEjection());

                weaponAnim.Play("reload");
                characterAnimation.Shoot();
                // Blocks aiming for one second through _reloading.
                StartCoroutine(Reload());
            }
        }
    }

    /// <summary>
    /// Sets the level's cursor bounds
    /// </summary>
    public void SetCursorBounds(Bounds b)
    {
        _cursorBounds = b;
    }

    /// <summary>
    /// Starts the character moving
    /// </summary>
    public float Move(SelectedPlayerPathMovePoint[] points, Action callback, bool reverse = false)
    {
        // The animator stays off while moving and the completion callback turns it back on; a
        // reverse move also disables the collider until it finishes.
        characterAnimation.animator.enabled = false;

        if(reverse)
        {
            GetComponent<Collider>().enabled = false;
        }

        // Returns whatever CharacterMover.Move returns; MoverEvent is passed in for step events.
        return mover.Move(points, 
            () => { characterAnimation.animator.enabled = true; if(reverse) GetComponent<Collider>().enabled = true; if(callback != null) callback(); }, 
            MoverEvent, reverse);
    }

    /// <summary>
    /// Makes the character celebrate
    /// </summary>
    public void Celebrate()
    {
        // With no celebrations configured nothing plays; otherwise Random.Range's exclusive upper
        // bound picks any valid index.
        if(celebrations.Length == 0)
        {
            return;
        }

        characterAnimation.animator.Play(celebrations[UnityEngine.Random.Range(0, celebrations.Length)]);
    }

    /// <summary>
    /// Makes the character celebrate for won levels
    /// </summary>
    public void WinLevel()
    {
        if (levelWinCelebrations.Length == 0)
        {
            return;
        }

        characterAnimation.animator.Play(levelWinCelebrations[UnityEngine.Random.Range(0, levelWinCelebrations.Length)]);
    }

    /// <summary>
    /// Allows the player to aim the next bullet
    /// </summary>
    public void Aim()
    {
        aiming = true;
    }

    public void ExplosionReaction(Vector3 explosionPosition)
    {

    }

    protected void MoverEvent()
    {
        string soundName = null;

        // Walk and climb steps alternate left and right sounds; any other point type counts as a
        // landing, with the largest camera kick.
        if(mover.currentPointType == PlayerPointType.WALK)
        {
            if(_soundToggle)
            {
                soundName = "player_footstep_left";
            }
            else
            {
                soundName = "player_footstep_right";
            }

            CameraSpring.AddForce(new Vector3(0f, -7.5f, 0f));
        }
        else if(mover.currentPointType == PlayerPointType.CLIMB)
        {
            if (_soundToggle)
            {
                soundName = "player_ladder_left";
            }
            else
            {
                soundName = "player_ladder_right";
            }

            CameraSpring.AddForce(new Vector3(0f, -2.5f, 0f));
        }
        else
        {
            soundName = "player_land";

            CameraSpring.AddForce(new Vector3(0f, -15f));
        }

        if (string.IsNullOrEmpty(soundName))
        {
            return;
        }

        // The toggle flips on landings too, so the next step's side depends on every earlier
        // event.
        _soundToggle = !_soundToggle;
        playerSounds.PlaySound(soundName);
    }

    /// <summary>
    /// While _reloading is true, Update returns before reading input.
    /// </summary>
    protected IEnumerator Reload()
    {
        _reloading = true;

        yield return new WaitForSeconds(1);

        _reloading = false;
    }

    protected IEnumerator MuzzleFlash(Vector3 dir)
    {
        // Screen flash first, then after 0.06 s the camera kick and flash animation, hidden again
        // 0.34 s later.
        CameraScreenFlash.Flash(0.03f);

        yield return new WaitForSeconds(0.06f);

        CameraSpring.AddForce(dir);

        muzzleFlash.gameObject.SetActive(true);
        muzzleFlash.Play("Fire");

        yield return new WaitForSeconds(0.34f);

        muzzleFlash.gameObject.SetActive(false);
    }

    protected IEnumerator ShellEjection()
    {
        yield return new WaitForSeconds(shellEjectionTime);

        // A pooled shell is taken from the recycler created in Awake and spawned 3 units along -z
        // from the shell point.
        RecycleableObject obj = shell.GetNext(shellPosition.position + new Vector3(0f, 0f, -3f), shellPosition.rotation);
        // Shells fly up along the shell point's up axis, or sideways along its negative right
        // axis.
        Vector3 velocity = ejectShellUp ? (shellPosition.up * shellEjectionVelocity) : (shellPosition.right * -shellEjectionVelocity);

        obj.GetComponent<Rigidbody>().velocity = velocity;
        obj.GetComponent<Rigidbody>().angularVelocity = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(10f, 15f);

        // The shell is returned to its pool after 20 seconds unless it has been destroyed
        // meanwhile.
        yield return new WaitForSeconds(20f);

        if(obj != null)
        {
            obj.Free();
        }
    }

    /// <summary>
    /// Touching a trigger that carries a PlayerActivationNode activates it.
    /// </summary>
    protected void OnTriggerEnter(Collider c)
    {
        PlayerActivationNode node = c.GetComponent<PlayerActivationNode>();

        if(node)
        {
            node.Activate();
        }
    }

    public void LevelStart()
    {
        characterAnimation.animator.Play("Start Level");
    }
}
