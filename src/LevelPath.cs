using UnityEngine;
using System.IO;

// A route of move points between two firing points; each point's type is how the character moves on to the next one.
public static class LevelPath
{
	public enum MovePointType
	{
		NORMAL, CLIMB, SLIDE, FALL, END
	}

	public static SelectedPlayerPathMovePoint[] ReadRoute(BinaryReader reader)
	{
		SelectedPlayerPathMovePoint[] route = new SelectedPlayerPathMovePoint[reader.ReadByte()];
		for (int i = 0; i < route.Length; i++)
		{
			route[i].type = (MovePointType)reader.ReadByte();
			route[i].position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), 0f);
		}
		return route;
	}
}
