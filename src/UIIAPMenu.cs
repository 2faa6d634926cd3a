/*
 * Store menu listing purchasable items, refreshed whenever the store reports a refresh. The
 * amount-aware Show states how much gold is missing and remembers a close callback and whether to
 * dim. The plain Show always dims and clears that message. The tween Show requests store items if
 * they are neither loaded nor loading, then updates the indicators and the items. Close runs the
 * stored callback at most once, after hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIIAPMenu : TweenVisible
{
    public UIIAPItem[] items;
    public int selectedIndex;
    public TweenVisibleBase dim;
    public GameObject loadingIndicator, storeAvailableIndicator;
    public Text missingAmount;
    public TweenVisible backgroundDim;

    protected Action _onClose;
    protected bool _dimBackground;

    protected override void Start()
    {
        base.Start();
        SZ3IAP.onRefresh += Refresh;

        FreebieItemSettings[] freebies = InAppPurchaseSettings.Load().freebies;
        // Items beyond the gold entries index into the freebies. With 4 gold entries, item 5 binds
        // to freebies[1], so items.Length must not exceed the gold entries plus the freebies.
        for (int i = 0; i < items.Length; i++)
        {
            // Item i is bound to gold entry i; the items after the gold entries to the freebies in order.
            items[i].Initialize(i < SZ3IAP.gold.Length ? SZ3IAP.gold[i] : GRInAppPurchase.items[freebies[i - SZ3IAP.gold.Length].id]);
        }
    }
    void OnDestroy()
    {
        SZ3IAP.onRefresh -= Refresh;
    }

    public void Show(int amount, Action onClose, bool dimBackground = false)
    {
        _onClose = onClose;
        _dimBackground = dimBackground;
        // Shows the shortfall: needing 150 while holding 100 gold reads "You need 50 more gold".
        missingAmount.text = "You need " + (amount - _TEMP_Progress.progress.gold.amount) + " more gold";

        if (_dimBackground)
        {
            backgroundDim.Show();
        }

        Show(null, 0.0f);
    }

    public override void Show()
    {
        // Forces dimming so that Close also hides the dim. Any onClose left from an earlier
        // amount-aware Show is kept and would still run on Close.
        _dimBackground = true;
        missingAmount.text = "";

        if (_dimBackground)
        {
            backgroundDim.Show();
        }

        base.Show();
    }

    public override void Show(Action callback, float additionalDelay)
    {
        base.Show(callback, additionalDelay);

        // Loading is requested only when the items are neither loaded nor already loading.
        if (!GRInAppPurchase.loadingItems && !GRInAppPurchase.itemsLoaded)
            GRInAppPurchase.LoadItems();
        loadingIndicator.SetActive(GRInAppPurchase.loadingItems);
        storeAvailableIndicator.SetActive(!GRInAppPurchase.itemsLoaded && !GRInAppPurchase.loadingItems);

        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Refresh();
        }

        loadingIndicator.SetActive(GRInAppPurchase.loadingItems);
        storeAvailableIndicator.SetActive(!GRInAppPurchase.itemsLoaded && !GRInAppPurchase.loadingItems);

        // Any visible dim overlay is hidden on every refresh.
        if(dim.visible)
        {
            dim.Hide();
        }
    }

    public void Close()
    {
        // Taken and cleared before hiding, so the callback runs at most once.
        Action callback = _onClose;
        _onClose = null;

        if(_dimBackground)
        {
            backgroundDim.Hide();
        }

        Hide(callback);
    }
}
