/*
 * Picks which zombie from a collection to spawn, favouring ones tied to level goals. PrepareSpawns
 * must be called whenever goal counts change, so that SpawnZombie weighs unmet and total need from
 * fresh shares.
 */
using UnityEngine;

public class ZombieCollectionSpawner
{
	//Variables /////////////////////////////////////////////////////////
	protected ZombieCollection _collection;
	protected ZombieGoal[] _goals;
	protected float[] _weights;
	protected float _neededWeight;
	protected float _totalWeight;
	protected float _goalWeight;

	//Constructor ///////////////////////////////////////////////////////
	public ZombieCollectionSpawner(ZombieCollection c, ZombieGoal[] goals)
	{
		_collection = c;
		_weights = new float[c.zombies.Length];
		_goals = new ZombieGoal[c.zombies.Length];
		int count = 0;
		for (int i=0; i<_goals.Length; i++)
		{
			for (int j=0; j<goals.Length; j++)
			{
				ZombieGoal g = goals[j];
				if (!g.settings.CheckZombie(c.zombies[i])) continue;
				// When several goals match one zombie, the last one is kept, while count includes
				// every match.
				_goals[i] = g;
				count++;
			}
		}
		_goalWeight = 1f / count;
	}

	//Methods (Public) //////////////////////////////////////////////////
	public void PrepareSpawns()
	{
		int unmet = 0, total = 0;
		for (int i=0; i<_goals.Length; i++)
		{
			if (_goals[i] == null) continue;
			unmet += Mathf.Max(_goals[i].needed - _goals[i].count, 0);
			total += _goals[i].needed;
		}
		_neededWeight = (unmet > 0) ? 1f / unmet : 0f;
		_totalWeight = 1f / total;
	}

	public Zombie SpawnZombie(SpawnWeights w, float neededBias, float goals, float progress)
	{
		float needed = w.needed.GetWeight(goals, progress) * neededBias;
		float total = w.total.GetWeight(goals, progress);
		// Example: four zombies, needed 0.5, total 0.2, goal A needs 4 with 1 done, goal B needs 2
		// with 2 done. general is 0.075; A gets 0.075 + 0.5·3/3 + 0.2·4/6 ≈ 0.708, B gets 0.075 +
		// 0.2·2/6 ≈ 0.142, and the other two get 0.075 each, for a sum of 1.
		float general = (1f - needed - total) / _weights.Length;
		float weightSum = 0f;
		for (int i=0; i<_weights.Length; i++)
		{
			float weight = general;
			ZombieGoal g = _goals[i];
			if (g != null)
			{
				if (_neededWeight > 0f)
				{
					weight += needed * _neededWeight * Mathf.Max(g.needed - g.count, 0);
				}
				else
				{
					weight += needed * _goalWeight;
				}
				weight += total * _totalWeight * g.needed;
			}
			weightSum += weight;
			_weights[i] = weight;
		}
		// Keeping the roll just under the sum makes the subtraction loop go below zero before the
		// last weight is used up.
		float roll = UnityEngine.Random.Range(0f, weightSum - 0.01f);
		Zombie result = null;
		for (int i=0; i<_weights.Length; i++)
		{
			roll -= _weights[i];
			if (roll >= 0f) continue;
			result = GameObject.Instantiate(_collection.zombies[i]);
			break;
		}
		return result;
	}
}
