/*
 * Controls the in-game explosion powerup button and its instruction text. The button is enabled
 * unless the level manager flags the tutorial or disabled explosion powerup. The instructions are
 * shown only while a powerup is on.
 */
using UnityEngine;
using UnityEngine.UI;

	public class UIPowerupInGameManager : MonoBehaviour
	{
		public SelectablePowerup explosionPowerup;
		public UIPowerupInGameButton explosionButton;

		public Text instructions;
		
		protected LevelManager _manager;
		
		public void Initialize(LevelManager m)
		{
			instructions.gameObject.SetActive (false);

			_manager = m;

			// A null item means the button is never limited by an amount.
			explosionButton.Initialize (this, null, explosionPowerup);
			explosionPowerup.Initialize (m, this, null);

			explosionButton.enabled = !_manager.tutorialExplosionPowerup && !_manager.disableExplosionPowerup;
		}

		public void ButtonUpdated(UIPowerupInGameButton b)
		{
			if (b.isOn) 
			{
				// While a button is on, the explosion button stays clickable only if it is the one
				// that is on, so it can still be switched off.
				explosionButton.enabled = explosionButton.isOn;
				instructions.text = b.powerup.instructions;

				instructions.gameObject.SetActive (true);
			} 
			else 
			{
				explosionButton.enabled = !_manager.tutorialExplosionPowerup && !_manager.disableExplosionPowerup;

				instructions.gameObject.SetActive (false);
			}
		}

		public void ShowPurchaseWindow(CollectablePowerup p)
		{

		}

		public void DeselectPowerup()
		{
			explosionButton.enabled = !_manager.tutorialExplosionPowerup && !_manager.disableExplosionPowerup;
			// Setting isOn directly skips OnPointerClick, so the powerup's Deselect is not called
			// here.
			explosionButton.isOn = false;

			instructions.gameObject.SetActive (false);
		}

		public void SetExplosionPowerupEnabled(bool e)
		{
			explosionButton.enabled = e;
		}

		protected void OnItemPurchased(CollectablePowerup p)
		{
			explosionButton.OnItemPurchased (p);
		}
	}
