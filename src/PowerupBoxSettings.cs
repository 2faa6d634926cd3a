using UnityEngine;

// Bonus boxes of a level: extraTurns are added to the last firing point, and boxes the camera has left behind are set up again ahead.
public class PowerupBoxSettings : ScriptableObject
{
	public int extraTurns;

	[System.NonSerialized]
	public LevelManager manager;

	public void ReclaimBoxes(Camera cam)
	{
		BonusBox[] boxes = FindObjectsOfType<BonusBox>();
		for (int i = 0; i < boxes.Length; i++)
		{
			if (cam.WorldToViewportPoint(boxes[i].transform.position).x < 0f)
			{
				boxes[i].Initialize(manager);
			}
		}
	}
}
