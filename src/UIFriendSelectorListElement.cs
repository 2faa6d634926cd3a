/*
 * One friend row. It binds its item to a user view and a toggle, and every Refresh selects the row
 * again. OnToggle swaps the toggle sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook;

public class UIFriendSelectorListElement : UIListElement<SZ3FacebookUser>
{
	public UIFacebookUser user;
	public Toggle selectedToggle;
	public Image toggleImage;
	public Sprite onSprite;
	public Sprite offSprite;

	public bool selected
	{
		get
		{
			return selectedToggle.isOn;
		}
		set
		{
			selectedToggle.isOn = value;
		}
	}

	public void Reset()
	{
		// Reset turns the toggle on, not off.
		selectedToggle.isOn = true;
	}

	public override void Initialize(UIList<SZ3FacebookUser> parent, int listIndex)
	{
		base.Initialize(parent, listIndex);
		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();
		user.user = item;
		selectedToggle.isOn = true;
	}

	public void OnToggle(bool toggled)
	{
		toggleImage.sprite = (toggled ? onSprite : offSprite);
	}
}
