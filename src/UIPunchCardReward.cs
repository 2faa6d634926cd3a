/*
 * Draws one reward slot of a punch card from the slot's index and the card's progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPunchCardReward : MonoBehaviour
{
    public Image outline;
    public Image stamp;
    public Text label;

    public void SetStatus(int rewardIndex, int cardProgress)
    {
        // Slots below the progress are stamped, and the slot equal to it is white. For example,
        // progress 2 stamps slots 0 and 1 and lights slot 2.
        stamp.gameObject.SetActive(rewardIndex < cardProgress);

        Color color = (rewardIndex == cardProgress) ? Color.white : Color.grey;

        outline.color = color;
        label.color = color;
    }
}
