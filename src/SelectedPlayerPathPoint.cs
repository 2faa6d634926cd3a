using UnityEngine;

// One firing point of the generated path. movePoints lead from here to the next point; pointIndex is the option chosen in its area.
public class SelectedPlayerPathPoint
{
	public int pointIndex;
	public int gridIndex;
	public Vector3 position;
	public int shots;
	public TutorialQueue tutorial;
	public SelectedPlayerPathMovePoint[] movePoints = new SelectedPlayerPathMovePoint[0];
	public FirePoint firingPoint;

	public ActiveTutorial GetActiveTutorial(LevelManager m)
	{
		return (tutorial != null) ? tutorial.GetActiveTutorial(m) : null;
	}
}
