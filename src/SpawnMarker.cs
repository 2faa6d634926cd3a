using UnityEngine;

// Stands at a spawn cell of a repeating spawn and opens each time a zombie comes out of it.
public class SpawnMarker : MonoBehaviour
{
	public Animation markerAnimation;
	public string openAnimation = "open";

	public void SpawnZombie(Zombie z)
	{
		markerAnimation.Play(openAnimation);
		z.PlayIdle();
	}
}
