/*
 * Rewind offer popup. When rewind is unlocked, it shows the item's cost and a close button.
 * Otherwise the rewind is free and cannot be closed. Purchase calls the purchase callback after
 * the hide tween, or opens the IAP menu when buying fails. Close runs the decline callback.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIRewind : TweenVisible
{
    public Button closeButton;

    public Text cost;
    public GameObject icon;

    protected System.Action _onPurchase;
    protected System.Action _onClose;

    protected CurrencyItem _item;

    public void Show(CurrencyItem item, System.Action purchaseCallback, System.Action declineCallback)
    {
        _onPurchase = purchaseCallback;
        _onClose = declineCallback;

        // A null item marks the free case, and Purchase then skips buying.
        _item = _TEMP_Progress.progress.unlockedRewind ? item : null;

        if (_item != null)
        {
            closeButton.gameObject.SetActive(true);
            cost.text = _item.refillCost.ToString();
            icon.SetActive(true);
        }
        else
        {
            closeButton.gameObject.SetActive(false);
            cost.text = "FREE";
            icon.SetActive(false);
        }

        Show();
    }

    public void Purchase()
    {
        // On a failed purchase, the popup stays open and the callback is kept, so the player can
        // try again after the IAP menu.
        if (_item != null && !_item.Purchase())
        {
            UIPersistentElements.instance.iapMenu.Show(_item.refillCost, null);
        }
        else
        {
            _item = null;

            var callback = _onPurchase;
            // Clearing the field before hiding means each callback runs once.
            _onPurchase = null;

            Hide(callback);
        }
    }

    public void Close()
    {
        var callback = _onClose;
        _onClose = null;

        Hide(callback);
    }
}
