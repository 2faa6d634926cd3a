/*
 * Powerup toggle with a count label in the level info menu. It toggles only while the item amount
 * is above zero; otherwise it asks UILevelInfo to open the purchase window. Refresh and
 * OnItemPurchased rewrite the count, and a purchase also switches the toggle on.
 */
using UnityEngine;
using UnityEngine.UI;

	public class UIPowerupMenuButton : Toggle
	{
		protected Text _text;

		protected UILevelInfo _info;
		protected CollectablePowerup _item;

		public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
		{
			if(_item.amount > 0)
			{
				base.OnPointerClick (eventData);
			}
			else
			{
				_info.ShowPurchaseWindow (_item);
			}
		}

		public void Initialize(UILevelInfo info, CollectablePowerup item)
		{
			_info = info;
			_item = item;

			_text = GetComponentInChildren<Text> ();
			_text.text = item.amount.ToString ();
		}

		public void Refresh()
		{
			_text.text = _item.amount.ToString ();
		}

		public void OnItemPurchased(CollectablePowerup p)
		{
			if(p != _item)
			{
				return;
			}

			isOn = true;
			_text.text = _item.amount.ToString ();
		}
	}
