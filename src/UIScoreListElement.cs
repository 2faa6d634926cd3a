/*
 * One leaderboard row showing the picture, the rank with the first name, and the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScoreListElement : UIListElement<SZ3UserInfo>
{
    public Image userImage;
    public Text userName;
    public Text score;

    public override void Refresh()
    {
        base.Refresh();

        userImage.sprite = _list.items[_index].image;

        userName.text = (_index + 1) + ". " + _list.items[_index].firstName;

        var list = _list as UIScoreList;

        // The score is scaled by 1000 and rounded, so 0.4567 shows as 457. Outside a UIScoreList,
        // the score text is hidden.
        if (list)
        {
            score.text = Mathf.Round(_list.items[_index][list.level] * 1000f).ToString();
        }
        else
        {
            score.gameObject.SetActive(false);
        }
    }
}
