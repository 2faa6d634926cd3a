/*
 * Powerups that are chosen and then aimed with the first input. Initialize stores the level
 * manager, the UI manager and an optional currency item, and must run before Select or Use, which
 * call into them. Each frame UpdatePowerup tracks a touch from its start. The two zombie-targeting
 * kinds highlight the zombie under the touch and use the powerup on release over one. The
 * explosive kind moves an indicator on the z = 0 plane and explodes there on release.
 */
using UnityEngine;

/// <summary>
/// A powerup the player selects and then aims by touch. Use consumes it and deselects it in the level and the UI.
/// </summary>
public abstract class SelectablePowerup : ScriptableObject
{
    public string instructions;

    /// <summary>
    /// Set by Initialize. The base methods use these without null checks, except for _item.
    /// </summary>
    protected LevelManager _manager;
    protected UIPowerupInGameManager _powerupManager;
    protected CollectableCurrencyItem _item;

    public virtual void Initialize(LevelManager m, UIPowerupInGameManager pm, CollectableCurrencyItem c)
    {
        this._manager = m;
        this._powerupManager = pm;
        this._item = c;
    }

    public abstract void UpdatePowerup(bool allowAiming, bool allowFiring);

    public virtual void Select()
    {
        this._manager.SelectPowerup(this);
    }

    public virtual void Deselect()
    {
        this._manager.DeselectPowerup();
    }

    public virtual void Use()
    {
        // The order is: the manager applies the powerup, then the level and the UI both drop the
        // selection, then the collected item is consumed if one was given.
        this._manager.UsePowerup();
        this.Deselect();
        this._powerupManager.DeselectPowerup();
        if (this._item != null)
        {
            this._item.Use();
        }
    }
}

/// <summary>
/// Targets the same way as SelectablePowerupReplace; both ignore allowAiming and allowFiring.
/// </summary>
public class SelectablePowerupDouble : SelectablePowerup
{
    protected bool _touched;
    protected Zombie _selectedZombie;

    public override void UpdatePowerup(bool allowAiming, bool allowFiring)
    {
        // Input already caught elsewhere is ignored.
        if (!InputManager.inputs[0].uncaught)
            return;

        if (InputManager.inputs[0].inputPhase == InputPhase.BEGAN)
            this._touched = true;

        // Tracking only runs for a touch that began while this powerup was active.
        if (InputManager.inputs[0].inputPhase == InputPhase.NONE || !this._touched)
            return;

        Ray r = InputManager.inputs[0].cameraRay;

        RaycastHit hit;
        Zombie z = null;
        // Casts up to 1000 units against layer mask 256. A hit without a Zombie component leaves z
        // null.
        if (Physics.Raycast(r, out hit, 1000f, 256))
        {
            z = hit.collider.GetComponent<Zombie>();
        }

        //update highlights
        if (z != this._selectedZombie)
        {
            // Highlights change only when the zombie under the touch changes, turning off the old
            // one before turning on the new one.
            if (this._selectedZombie != null)
                this._selectedZombie.HighlightMaterial(false);

            if (z != null)
                z.HighlightMaterial(true);

            this._selectedZombie = z;
        }

        // Releasing over no zombie just ends the touch, without using the powerup.
        if (InputManager.inputs[0].inputPhase == InputPhase.ENDED)
        {
            this._touched = false;
            if (this._selectedZombie != null)
            {
                this._selectedZombie.HighlightMaterial(false);
                this._selectedZombie = null;
                this.Use();
            }
        }
    }

    public override void Select()
    {
        base.Select();
        // Resets touch state so that a touch begun before selection cannot fire.
        this._touched = false;
        this._selectedZombie = null;
    }
}

/// <summary>
/// Behaves exactly like SelectablePowerupDouble.
/// </summary>
public class SelectablePowerupReplace : SelectablePowerup
{
    protected bool _touched;
    protected Zombie _selectedZombie;

    public override void UpdatePowerup(bool allowAiming, bool allowFiring)
    {
        if (!InputManager.inputs[0].uncaught)
            return;

        if (InputManager.inputs[0].inputPhase == InputPhase.BEGAN)
            this._touched = true;

        if (InputManager.inputs[0].inputPhase == InputPhase.NONE || !this._touched)
            return;

        Ray r = InputManager.inputs[0].cameraRay;

        RaycastHit hit;
        Zombie z = null;
        if (Physics.Raycast(r, out hit, 1000f, 256))
        {
            z = hit.collider.GetComponent<Zombie>();
        }

        //update highlights
        if (z != this._selectedZombie)
        {
            if (this._selectedZombie != null)
                this._selectedZombie.HighlightMaterial(false);

            if (z != null)
                z.HighlightMaterial(true);

            this._selectedZombie = z;
        }

        if (InputManager.inputs[0].inputPhase == InputPhase.ENDED)
        {
            this._touched = false;
            if (this._selectedZombie != null)
            {
                this._selectedZombie.HighlightMaterial(false);
                this._selectedZombie = null;
                this.Use();
            }
        }
    }

    public override void Select()
    {
        base.Select();
        this._touched = false;
        this._selectedZombie = null;
    }
}

public class SelectablePowerupExplosive : SelectablePowerup
{
    public float radius;
    public Transform indicatorPrefab;

    protected bool _touched;
    protected Plane _raycastPlane;
    protected Transform _indicator;

    public override void Initialize(LevelManager m, UIPowerupInGameManager pm, CollectableCurrencyItem c)
    {
        base.Initialize(m, pm, c);

        this._indicator = Instantiate(this.indicatorPrefab);
        // Parks the indicator at 1000 on each axis until aiming starts.
        this._indicator.position = new Vector3(1000f, 1000f, 1000f);
    }

    public override void UpdatePowerup(bool allowAiming, bool allowFiring)
    {
        if (!allowAiming)
            return;

        if (!InputManager.inputs[0].uncaught)
            return;

        //update touched state
        if (InputManager.inputs[0].inputPhase == InputPhase.BEGAN)
            this._touched = true;

        if (InputManager.inputs[0].inputPhase == InputPhase.NONE || !this._touched)
            return;

        Ray r = InputManager.inputs[0].cameraRay;

        float dist;
        // A ray parallel to the plane gives no point, and the frame is skipped.
        if (!this._raycastPlane.Raycast(r, out dist))
            return;

        Vector3 p = r.GetPoint(dist);
        this._indicator.position = p;

        //fire on release
        if (InputManager.inputs[0].inputPhase == InputPhase.ENDED)
        {
            this._touched = false;
            this._indicator.position = new Vector3(1000f, 1000f, 1000f);

            // The indicator is hidden and the touch ends even when firing is not allowed, so the
            // powerup stays selected.
            if (!allowFiring)
                return;

            Explosion.CreateExplosion(p, this.radius, 10f, null, null);
            this.Use();
        }
    }

    public override void Select()
    {
        base.Select();
        this._touched = false;
        // A plane through the origin facing -z, that is z = 0, created again on every selection.
        this._raycastPlane = new Plane(Vector3.back, Vector3.zero);
    }
}
