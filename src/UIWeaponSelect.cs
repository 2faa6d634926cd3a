/*
 * Tracks one selected weapon button, turning off the old button's highlight and turning on the new
 * one's when the selection changes, and fires the selected button's weapon.
 */
using UnityEngine;

public class UIWeaponSelect : MonoBehaviour
{
	public UIWeaponButton buttonPrefab;
	public Vector2 offsets;
	public Vector2 spacing;

	public UIWeaponButton selectedButton{get; protected set;}

	public void Initialize(LevelSettings s)
	{
	}

	public Bullet FireCurrentWeapon()
	{
		// With nothing selected, no weapon fires and null is returned.
		if (selectedButton == null) {
			return null;
		}
		return selectedButton.weapon.Fire();
	}

	public void SelectButton(UIWeaponButton b)
	{
		// Selecting the button that is already selected, or null when nothing is selected, changes
		// nothing.
		if (b == selectedButton) {
			return;
		}

		if (selectedButton != null) {
			selectedButton.SetSelected(false);
		}

		selectedButton = b;
		if (selectedButton != null) {
			selectedButton.SetSelected(true);
		}
	}

	public void PassTurn()
	{
	}
}
