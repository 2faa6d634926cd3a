using UnityEngine;

/// <summary>
/// Fires its chain once when the scene starts.
/// </summary>
public class AutoActivationNode : ConstructNode 
{
	#region Unity Methods
	// Use this for initialization
	void Start () 
  {
		Activate();
	}
	#endregion
}
