using UnityEngine;

// A box floating high over the next firing point; shooting it opens the bonus roulette and parks it
// off the level at parkedPosition.
public class BonusBox : MonoBehaviour
{
	public static readonly Vector3 parkedPosition = new Vector3(1000f, 1000f, 1000f);

	protected LevelManager _manager;

	public void Initialize(LevelManager m)
	{
		_manager = m;
		Vector3 p = m.pathPoints[Mathf.Min(m.currentArea + 1, m.pathPoints.Length - 1)].position;
		transform.position = new Vector3(p.x, LevelSpawnConstants.physicalHeight * 0.25f, 0f);
	}

	public void Hit(BulletHitInfo info)
	{
		_manager.hud.bonusRoulette.Show();
		transform.position = parkedPosition;
	}
}
