/*
 * Keeps running totals toward needed alongside per-turn tallies of the same additions; StartTurn
 * zeroes the tallies and Rewind subtracts them, so the totals return to their values at turn
 * start. Example: count 5, the turn adds 3, Rewind gives 5 again. A second Rewind changes nothing
 * because the tallies are already zero.
 */
using UnityEngine;

// What zombie and level goals share: counted points (with and without multipliers) and this turn's share of them, for rewinding.
[System.Serializable]
public abstract class Goal : IGoal
{
	public int needed;

	public int count { get; protected set; }
	public int rawCount { get; protected set; }
	public int turnCount { get; protected set; }
	public int rawTurnCount { get; protected set; }
	public int amountNeeded { get { return needed; } }
	public bool complete { get { return count >= needed; } }
	public UIGoalImage display { get; protected set; }

	public abstract Color color { get; }
	public abstract Sprite sprite { get; }
	public abstract Sprite largeSprite { get; }

	public void SetDisplay(UIGoalImage i)
	{
		display = i;
	}

	public void CountPoints(int p, int r)
	{
		count += p;
		rawCount += r;
		turnCount += p;
		rawTurnCount += r;
	}

	/// <summary>
	/// A bonus touches only count and turnCount, so rawCount never includes bonuses.
	/// </summary>
	public void CountBonus(int b)
	{
		count += b;
		turnCount += b;
	}

	public void StartTurn()
	{
		turnCount = 0;
		rawTurnCount = 0;
	}

	public void Rewind()
	{
		count -= turnCount;
		rawCount -= rawTurnCount;
		turnCount = 0;
		rawTurnCount = 0;
	}
}
