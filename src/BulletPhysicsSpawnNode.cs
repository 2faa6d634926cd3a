/*
 * Fires a fan of BulletPhysics projectiles and then passes the activation on. They start at the
 * activating bullet's position, or at a hit point with a direction taken from the surface.
 */
using UnityEngine;

public class BulletPhysicsSpawnNode : BulletNode 
{
  public BulletPhysics bulletPrefab;
  
  public float spread;
  public int spawnCount;
  public BulletSpawnDirectionSetting directionSetting;

  protected override void OnActivated (Bullet b, Vector3 force)
  {
    this.SpawnBullets(b, b.transform.position, force.normalized);

    base.OnActivated (b, force);
  }

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    // SURFACE_NORMAL fires along the surface normal; any other setting reflects the incoming direction
    // off the surface.
    Vector3 dir = (directionSetting == BulletSpawnDirectionSetting.SURFACE_NORMAL) ?
      h.normal : Vector3.Reflect(force.normalized, h.normal);

    SpawnBullets(b, h.point, dir);
    
    base.OnActivated (b, force, h);
  }

  protected void SpawnBullets(Bullet bullet, Vector3 pos, Vector3 dir)
  {
    // The fan starts at minus half the total spread: spread 10 and spawnCount 3 give -10, then 0
    // and +10 degrees. A spawnCount of 1 fires straight along dir, and 0 fires nothing.
    float start = this.spread * (this.spawnCount - 1) * -.5f * Mathf.Deg2Rad;
    float c = Mathf.Cos(start);
    float s = Mathf.Sin(start);
    // This is a rotation in the XY plane, and the result's z is always 0.
    Vector3 nDir = new Vector3(dir.x * c - dir.y * s, dir.x * s + dir.y * c);
    
    c = Mathf.Cos(this.spread * Mathf.Deg2Rad);
    s = Mathf.Sin(this.spread * Mathf.Deg2Rad);
    Vector3 aimDir = nDir;
    for (int i=0; i<this.spawnCount; i++)
    {
      BulletPhysics spawnedBullet = Instantiate(this.bulletPrefab);
      spawnedBullet.Fire(pos, aimDir, bullet.levelBounds);
      aimDir = new Vector3(aimDir.x * c - aimDir.y * s, aimDir.x * s + aimDir.y * c);
    }
  }
}
