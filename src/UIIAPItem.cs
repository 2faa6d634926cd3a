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
        // An entry shows only while its item is available (a loaded pack, an unclaimed freebie, a ready video).
        gameObject.SetActive(_item.available);

        price.text = _item.buyText;
        amount.text = _item.amount.ToString();
        icon.sprite = _item.icon;
    }

    public void Purchase()
    {
        _item.Purchase();
    }
}
