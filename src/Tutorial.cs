/*
 * Runs a level tutorial as a sequence of steps. A TutorialQueue asset loaded from the Tutorials
 * resources folder hands its item array to a new ActiveTutorial, which begins the first item. On
 * each Update, it asks the current item whether its continue conditions hold; when they do, the
 * item is ended, which undoes the restrictions it applied, and the next one begins. Step state
 * such as hold time lives on the TutorialItem objects themselves, and the queue and the active
 * tutorial share the same array.
 */
using UnityEngine;
using System;

public class ActiveTutorial
{
	//Variables /////////////////////////////////////////////////////////
	public TutorialItem[] items;
	public LevelManager manager;
	protected int _currentItem;

	//Constructors //////////////////////////////////////////////////////
	public ActiveTutorial(LevelManager m, TutorialItem[] i)
	{
		manager = m;
		items = i;
		_currentItem = 0;
		if (items.Length > 0)
			items[0].Begin(manager);
	}

	//Methods (Public) //////////////////////////////////////////////////
	public bool Update()
	{
		// Returns true when the tutorial is over; an empty item list finishes at once.
		if (items.Length == 0) return true;
		if (!items[_currentItem].Update(manager)) return false;
		// End runs before moving on so the previous item's restrictions are lifted before the next
		// item's Begin applies its own.
		items[_currentItem].End(manager);
		_currentItem++;
		if (_currentItem >= items.Length) return true;
		items[_currentItem].Begin(manager);
		return false;
	}
}

[Serializable]
public class TutorialItem
{
	//Variables /////////////////////////////////////////////////////////
	public string instructions;
	public TutorialAction[] actions;
	public TutorialContinueCondition[] continueConditions;
	protected float _holdTime;

	//Methods (Public) //////////////////////////////////////////////////
	public void Begin(LevelManager manager)
    {
    	// Shows the instructions and disables aiming, firing or the UI event system for each
    	// listed action; GIVE_POWERUP changes nothing here or in End.
    	manager.hud.tutorialText.Show(instructions);
    	_holdTime = 0f;
    	for (int i=0; i<actions.Length; i++)
    	{
    		switch (actions[i])
    		{
    			case TutorialAction.DISABLE_AIMING:
    				manager.character.allowAiming = false;
    				break;
    			case TutorialAction.DISABLE_FIRING:
    				manager.character.allowFiring = false;
    				break;
    			case TutorialAction.DISABLE_HUD:
    				manager.eventSystem.enabled = false;
    				break;
    			case TutorialAction.GIVE_POWERUP:
    				break;
    		}
    	}
    }

    public void End(LevelManager manager)
    {
    	manager.hud.tutorialText.Hide();
    	for (int i=0; i<actions.Length; i++)
    	{
    		switch (actions[i])
    		{
    			case TutorialAction.DISABLE_AIMING:
    				manager.character.allowAiming = true;
    				break;
    			case TutorialAction.DISABLE_FIRING:
    				manager.character.allowFiring = true;
    				break;
    			case TutorialAction.DISABLE_HUD:
    				manager.eventSystem.enabled = true;
    				break;
    			case TutorialAction.GIVE_POWERUP:
    				break;
    		}
    	}
    }

    public bool Update(LevelManager manager)
    {
    	// Hold time restarts when the first input begins and grows by frame time while it is held,
    	// so HOLD is met after more than one second of a single press.
    	if (InputManager.inputs[0].inputPhase == InputPhase.BEGAN)
    	{
    		_holdTime = 0f;
    	}
    	if (InputManager.inputs[0].inputPhase == InputPhase.HELD)
    	{
    		_holdTime += Time.deltaTime;
    	}
    	// Conditions are combined with AND starting from true, so an item with no conditions
    	// continues on its first Update.
    	bool result = true;
    	for (int i=0; i<continueConditions.Length; i++)
    	{
    		switch (continueConditions[i])
    		{
    			case TutorialContinueCondition.HOLD:
    				result &= _holdTime > 1f;
    				break;
    			case TutorialContinueCondition.RELEASE:
    				result &= InputManager.inputs[0].inputPhase == InputPhase.ENDED;
    				break;
    			case TutorialContinueCondition.EQUIP_POWERUP:
    				result &= manager.selectedPowerup != null;
    				break;
    		}
    	}
    	return result;
    }
}

public class TutorialQueue : ScriptableObject
{
	//Serialized Variables //////////////////////////////////////////////
	public TutorialItem[] items;

	//Constants /////////////////////////////////////////////////////////
	public const string tutorialsPath = "Tutorials/";

	//Methods (Static) //////////////////////////////////////////////////
	public static TutorialQueue Load(string name)
	{
		if (String.IsNullOrEmpty(name)) return null;
		return Resources.Load(tutorialsPath + name) as TutorialQueue;
	}

	//Methods (Public) //////////////////////////////////////////////////
	public ActiveTutorial GetActiveTutorial(LevelManager m)
	{
		return new ActiveTutorial(m, items);
	}
}
