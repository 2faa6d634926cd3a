/*
 * In-game powerup toggle. A click while enabled flips the toggle, tells the manager, then selects
 * or deselects the powerup to match. If the item's amount is zero, the click opens the purchase
 * window instead; a null item never blocks the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

	public class UIPowerupInGameButton : Toggle
	{
		protected UIPowerupInGameManager _powerupManager;

		protected CollectablePowerup _item;

		public SelectablePowerup powerup { get; protected set; }

		public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
		{
			if(!enabled)
			{
				return;
			}

			if(_item == null || _item.amount > 0)
			{
				// The base click flips isOn first, so the check below reads the new state.
				base.OnPointerClick (eventData);
				_powerupManager.ButtonUpdated (this);

				if(isOn)
				{
					powerup.Select ();
				}
				else
				{
					powerup.Deselect ();
				}
			}
			else
			{
				_powerupManager.ShowPurchaseWindow (_item);
			}
		}

		public void Initialize(UIPowerupInGameManager u, CollectablePowerup p, SelectablePowerup s)
		{
			_powerupManager = u;
			_item = p;
			powerup = s;
		}

		public void OnItemPurchased(CollectablePowerup p)
		{
			if(p != _item)
			{
				return;
			}

			isOn = true;
			_powerupManager.ButtonUpdated (this);

			powerup.Select ();
		}
	}
