using UnityEngine;

// Rewinds the construct nodes of its object and children with the turn.
public class RewindableObject : MonoBehaviour, IRewindable
{
	public bool destroyed { get { return this == null; } }

	public void StartTurn()
	{
		ConstructNode[] nodes = GetComponentsInChildren<ConstructNode>(true);
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i].StartTurn();
		}
	}

	public void Rewind()
	{
		ConstructNode[] nodes = GetComponentsInChildren<ConstructNode>(true);
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i].Rewind();
		}
	}
}
