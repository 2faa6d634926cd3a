/*
 * Friend picker for asking for lives. The send button is interactable only while at least one
 * friend is selected. Show resets the list with select-all on, and RequestLives sends to the
 * chosen friends and hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRequestLives : TweenVisible
{
    public UIFriendSelectorList friendsList;
    public Button sendButton;
    public Toggle selectAll;

    void Update()
    {
        bool requestsSelected = friendsList.GetSelectedFriendCount() > 0;

        // The button is written only when its state differs from the selection.
        if (requestsSelected != sendButton.interactable)
        {
            sendButton.interactable = requestsSelected;
        }
    }

    public override void Show(System.Action callback, float additionalDelay)
    {
        friendsList.Reset();
        // Select-all is turned on after the reset, so the picker opens with all friends chosen.
        selectAll.isOn = true;

        base.Show(callback, additionalDelay);
    }

    public void RequestLives()
    {
        var users = friendsList.GetSelectedUsers();

        SZ3Facebook.RequestLives(users);

        Hide();
    }
}
