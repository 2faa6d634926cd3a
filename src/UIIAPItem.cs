using UnityEngine;
using UnityEngine.UI;

public class UIIAPItem: MonoBehaviour
{
    public Text price;
    public Text amount;

    public Image icon;

    protected StoreItem _item;

    public void Initialize(StoreItem item)
    {
        _item = item;

        Refresh();
    }

    public void Refresh()
    {
        // Every store entry stays hidden until the store items have loaded.
        gameObject.SetActive(GRInAppPurchase.itemsLoaded);

        price.text = _item.buyText;
        amount.text = _item.amount.ToString();
        icon.sprite = _item.icon;
    }

    public void Purchase()
    {
        _item.Purchase();
    }
}
