/*
 * Shows a punch card's state on a button: the text reads Claim while a reward is available, and
 * the card's cooldown timer otherwise. Initialize must run before the first Update, because Update
 * reads the card every frame.
 */
using UnityEngine;

public class UIPunchCardButton : MonoBehaviour
{
    public UIDateTime refreshTime;

    protected PunchCard _card;
    protected bool _rewardAvailable;

    void Update()
    {
        // A full redraw happens only when availability changes. While no reward is ready, the
        // timer text is refreshed every frame.
        if (_rewardAvailable != _card.rewardAvailable)
        {
            RefreshRewardAvailable();
        }

        if (!_rewardAvailable)
        {
            refreshTime.UpdateTime(_card.cooldownTimer);
        }
    }

    public void Initialize(PunchCard c)
    {
        _card = c;

        RefreshRewardAvailable();
    }

    public void RefreshRewardAvailable()
    {
        _rewardAvailable = _card.rewardAvailable;

        if (_rewardAvailable)
        {
            refreshTime.SetText("Claim");
        }
        else
        {
            refreshTime.UpdateTime(_card.cooldownTimer);
        }
    }
}
