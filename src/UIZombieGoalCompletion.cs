/*
 * Shows goal progress as count/needed, for example 3/10. Once the goal is complete, the text is
 * swapped for a complete icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIZombieGoalCompletion : UIZombieGoal
{
	public GameObject completeIcon;

	public override void SetGoal(IGoal g, bool large = false)
	{
		var complete = g.complete;
		completeIcon.SetActive(complete);
		goalText.gameObject.SetActive(!complete);
		image.sprite = large ? g.largeSprite : g.sprite;
		goalText.text = g.count + "/" + g.amountNeeded;
	}
}
