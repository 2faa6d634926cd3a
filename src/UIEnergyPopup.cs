/*
 * An energy popup. The purchase and request buttons show only when energy is not full. It shows
 * either the refill cost or "Free", depending on whether the refill has been used. Show(bool) sets
 * background dimming for one showing, and Hide resets it to true. RequestLives logs in first when
 * needed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyPopup : TweenVisible
{
	public UIEnergyDisplay energyDisplay;
	public UIRequestLives requestLives;
	public Text cost;
	public GameObject image;
	public GameObject purchaseButton;
	public GameObject requestButton;
	public TweenVisible backgroundDim;

	protected bool _dimBackground;

	protected override void Start()
	{
		base.Start();
		energyDisplay.Initialize(_TEMP_Progress.energy);
		_dimBackground = true;
	}

	void Update()
	{
		bool purchaseable = !_TEMP_Progress.energy.energyFull;
		// Comparing with activeSelf first avoids calling SetActive every frame.
		if(purchaseable != purchaseButton.activeSelf)
		{
			purchaseButton.SetActive(purchaseable);
		}
		if(purchaseable != requestButton.activeSelf)
		{
			requestButton.SetActive(purchaseable);
		}
	}

	public void Show(bool dimBg)
	{
		_dimBackground = dimBg;
		Show();
	}

	public override void Show(Action callback, float additionalDelay)
	{
		bool purchaseFill = _TEMP_Progress.progress.usedRefill;
		cost.text = (purchaseFill ? _TEMP_Progress.energy.refillCost.ToString() : "Free");
		image.SetActive(purchaseFill);
		if(_dimBackground)
		{
			backgroundDim.Show();
		}
		base.Show(callback, additionalDelay);
	}

	public override void Hide(Action callback, float additionalDelay)
	{
		if(_dimBackground)
		{
			backgroundDim.Hide();
		}
		_dimBackground = true;
		base.Hide(callback, additionalDelay);
	}

	public void Purchase()
	{
		if(_TEMP_Progress.progress.usedRefill)
		{
			// If the paid refill fails, the IAP menu opens with the refill cost.
			if(!_TEMP_Progress.energy.Purchase())
			{
				UIPersistentElements.instance.iapMenu.Show(_TEMP_Progress.energy.refillCost, null);
			}
		}
		else
		{
			// The first refill, before usedRefill is set, is granted for free.
			_TEMP_Progress.energy.Cheat();
		}

		// This line runs on every path through Purchase.
		_TEMP_Progress.progress.UseRefill();
	}

	public void RequestLives()
	{
		if(!GRFacebook.loggedIn)
		{
			SZ3Facebook.Login();
			return;
		}
		requestLives.Show();
	}
}
