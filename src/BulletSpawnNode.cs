/*
 * Fires a fan of Bullet prefabs from the activating bullet or from a hit point, each given that
 * bullet's levelBounds, then passes the activation on.
 */
using UnityEngine;

public class BulletSpawnNode : BulletNode 
{
  public Bullet bulletPrefab;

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
    // On a hit, the fan aims along the surface normal or along the incoming direction mirrored
    // about that normal.
    Vector3 dir = (directionSetting == BulletSpawnDirectionSetting.SURFACE_NORMAL) ?
      h.normal : Vector3.Reflect(force.normalized, h.normal);

    SpawnBullets(b, h.point, dir);
    
    base.OnActivated (b, force, h);
  }

  protected void SpawnBullets(Bullet bullet, Vector3 pos, Vector3 dir)
  {
    // This is the angle of the first bullet: minus half of spread times the number of gaps. For
    // example, 15 degrees over 5 bullets starts at -30 and steps to +30.
    float start = this.spread * (this.spawnCount - 1) * -.5f * Mathf.Deg2Rad;
    float c = Mathf.Cos(start);
    float s = Mathf.Sin(start);
    Vector3 nDir = new Vector3(dir.x * c - dir.y * s, dir.x * s + dir.y * c);
    
    c = Mathf.Cos(this.spread * Mathf.Deg2Rad);
    s = Mathf.Sin(this.spread * Mathf.Deg2Rad);
    Vector3 aimDir = nDir;
    for (int i=0; i<this.spawnCount; i++)
    {
      Bullet spawnedBullet = Instantiate(this.bulletPrefab);
      spawnedBullet.Fire(pos, aimDir, bullet.levelBounds, null);
      aimDir = new Vector3(aimDir.x * c - aimDir.y * s, aimDir.x * s + aimDir.y * c);
    }
  }
}
