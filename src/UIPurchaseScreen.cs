/*
 * Popup offering a powerup for purchase. Show fills the texts from the powerup and stores a
 * callback. Purchase buys the powerup, reports it through the callback and hides the popup.
 */
using UnityEngine.UI;

public class UIPurchaseScreen : TweenVisible
{
    public Button powerupButton;

    public Text label;
    public Text count;
    public Text description;
    public Text cost;

    protected CollectablePowerup _powerup;

    protected System.Action<CollectablePowerup> _onPurchase;

    public void Show(CollectablePowerup powerup, System.Action<CollectablePowerup> purchaseCallback)
    {
        _powerup = powerup;

        label.text = powerup.displayName;
        count.text = "x" + powerup.purchaseAmount;
        description.text = powerup.description;
        cost.text = powerup.refillCost.ToString();
        // Only the Button component is disabled here. Purchase checks canPurchase again on its
        // own.
        powerupButton.enabled = powerup.canPurchase;

        _onPurchase = purchaseCallback;

        Show();
    }

    public void Purchase()
    {
        if (!_powerup.canPurchase)
        {
            return;
        }

        _powerup.Purchase();

        if (_onPurchase != null)
        {
            _onPurchase(_powerup);
        }

        // Both fields are cleared so each Show starts with its own powerup and callback.
        _onPurchase = null;
        _powerup = null;

        Hide();
    }
}
