/*
 * One row of the request list. It shows the sender and message of the request at its index and
 * passes Accept or Delete to that request.
 */
using UnityEngine.UI;

public class UIRequestListElement : UIListElement<SZ3FacebookRequest>
{
    public UIFacebookUser sender;
    public Text message;

    public void Accept()
    {
        _list.items[_index].Accept();
    }

    public void Delete()
    {
        _list.items[_index].Delete();
    }

    public override void Initialize(UIList<SZ3FacebookRequest> parent, int listIndex)
    {
        base.Initialize(parent, listIndex);

        // Refreshing here fills the row as soon as it has its list and index.
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        sender.user = _list.items[_index].sender;
        message.text = _list.items[_index].message;
    }
}
