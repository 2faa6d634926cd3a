/*
 * Offers a continue after a failed level. It lists the goals and shows a cost when continues are
 * unlocked; otherwise it shows "FREE" and hides the close button. Purchase either charges the item
 * or opens the IAP menu and leaves the screen open. A successful or free continue hides the screen
 * and then runs the purchase callback. Close hides it and runs the decline callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIContinueScreen : TweenVisible
{
	public UIZombieGoalCompletion[] goalImages;
	public Button closeButton;
	public Text cost;
	public GameObject icon;

	protected Action _onPurchase;
	protected Action _onClose;
	protected int _usedContinues;
	protected IncrementalCurrencyItem _item;

	public void Show(IGoal[] goals, IncrementalCurrencyItem item, int usedContinues, Action purchaseCallback, Action declineCallback)
	{
		for(int i = 0; i < goalImages.Length; i++)
		{
			// Goal images beyond the number of goals are hidden.
			if(i >= goals.Length)
			{
				goalImages[i].gameObject.SetActive(false);
				continue;
			}
			goalImages[i].gameObject.SetActive(true);
			goalImages[i].SetGoal(goals[i]);
		}

		_onPurchase = purchaseCallback;
		_onClose = declineCallback;

		_item = (_TEMP_Progress.progress.unlockedContinue ? item : null);
		_usedContinues = usedContinues;
		if(_item != null)
		{
			closeButton.gameObject.SetActive(true);
			cost.text = _item.GetTotalRefillCost(_usedContinues).ToString();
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
		if(_item != null)
		{
			if(!_item.Purchase(_usedContinues))
			{
				// Unable to purchase, open IAP menu
				UIPersistentElements.instance.iapMenu.Show(_item.GetTotalRefillCost(_usedContinues), null);
				return;
			}
			// Clearing the item means a repeated Purchase call does not charge again.
			_item = null;
		}

		var onPurchase = _onPurchase;
		_onPurchase = null;
		Hide(onPurchase);
	}

	public void Close()
	{
		var onClose = _onClose;
		_onClose = null;
		Hide(onClose);
	}
}
