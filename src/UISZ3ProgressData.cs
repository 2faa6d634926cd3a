/*
 * Shows one copy of progress data in the conflict window and reports it back to the window when
 * the player chooses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISZ3ProgressData : MonoBehaviour
{
    public UIConflictWindow conflictWindow;

    public Text levelIndex;

    public Text gold;

    public SZ3ProgressData data { get; protected set; }

    public void SetData(SZ3ProgressData d)
    {
        data = d;

        // currentLevel counts from zero, so 0 is shown as 1.
        levelIndex.text = (data.currentLevel + 1).ToString();
        gold.text = data.gold.amount.ToString();
    }

    public void Choose()
    {
        conflictWindow.ChooseProgressData(this);
    }
}
