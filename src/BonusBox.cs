using UnityEngine;

// A box waiting off the level at parkedPosition; shooting it opens the bonus roulette and parks it again.
public class BonusBox : MonoBehaviour
{
	public static readonly Vector3 parkedPosition = new Vector3(1000f, 1000f, 1000f);

	protected LevelManager _manager;

	public void Initialize(LevelManager m)
	{
		_manager = m;
	}

	public void Hit(BulletHitInfo info)
	{
		_manager.hud.bonusRoulette.Show();
		transform.position = parkedPosition;
	}
}
