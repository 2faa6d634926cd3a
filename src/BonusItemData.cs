/*
 * Resolve turns a configured entry into a per-use copy bound to chosen goals, with its point total
 * in count; Select later gives each chosen goal its points through the HUD at a world position.
 */
using UnityEngine;

// A roulette prize: goal points for the selected zombie goals, either amount each or what each still needs.
[System.Serializable]
public class BonusItemData
{
	public string itemName;
	public float weight = 1f;
	public BonusPointSelectionType selection;
	public BonusPointCountType countType;
	public int amount;

	public int count { get; protected set; }

	protected ZombieGoal[] _goals;

	public BonusItemData Resolve(ZombieGoal[] goals)
	{
		// MemberwiseClone makes a shallow copy, so the configured entry gets no goals or count of
		// its own.
		BonusItemData d = (BonusItemData)MemberwiseClone();
		d._goals = SelectGoals(goals);
		d.count = 0;
		for (int i = 0; i < d._goals.Length; i++)
		{
			d.count += d.Points(d._goals[i]);
		}
		return d;
	}

	public void Select(LevelManager m, Vector3 position)
	{
		for (int i = 0; i < _goals.Length; i++)
		{
			// Points is worked out again here, so a remaining-based prize pays what each goal
			// still needs now, which can differ from count.
			m.hud.points.AddPoints(_goals[i], Points(_goals[i]), position);
		}
	}

	protected int Remaining(ZombieGoal g)
	{
		return Mathf.Max(g.needed - g.count, 0);
	}

	protected int Points(ZombieGoal g)
	{
		return (countType == BonusPointCountType.AMOUNT) ? amount : Remaining(g);
	}

	protected ZombieGoal[] SelectGoals(ZombieGoal[] goals)
	{
		if (selection == BonusPointSelectionType.ALL || goals.Length == 0)
		{
			return goals;
		}
		if (selection == BonusPointSelectionType.RANDOM)
		{
			return new ZombieGoal[] { goals[Random.Range(0, goals.Length)] };
		}

		ZombieGoal best = goals[0];
		for (int i = 1; i < goals.Length; i++)
		{
			int r = Remaining(goals[i]);
			int b = Remaining(best);
			// Example with remaining 0, 3, 1: MOSTNEEDED picks the 3, the other case the smallest
			// non-zero, the 1; ties keep the earlier goal, and goals[0] stays if all are zero.
			if (selection == BonusPointSelectionType.MOSTNEEDED ? r > b : r > 0 && (b == 0 || r < b))
			{
				best = goals[i];
			}
		}
		return new ZombieGoal[] { best };
	}
}
