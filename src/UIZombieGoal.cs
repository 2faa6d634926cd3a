/*
 * Shows a goal's sprite, large or normal, and the amount it needs as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIZombieGoal : MonoBehaviour
{
	public Text goalText;
	public Image image;

	public virtual void SetGoal(IGoal g, bool large = false)
	{
		image.sprite = large ? g.largeSprite : g.sprite;
		goalText.text = g.amountNeeded.ToString();
	}
}
