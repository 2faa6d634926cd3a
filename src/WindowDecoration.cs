/*
 * Places window decorations on walls. It marks grid cells that hold geometry or a passthrough
 * platform, then, over each wall's area, marks cells where an eight-cell-tall empty column rests
 * on something solid. Horizontal runs of at least eleven such cells become window spaces, each
 * filled with windows seven units apart, about one in five skipped at random, all parented under a
 * new object named windows.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowDecoration : Decoration
{
	//Variables /////////////////////////////////////////////////////////
	public Transform[] windowPrefabs;

	//Methods (Public) //////////////////////////////////////////////////
	public override void CreateData(LevelManager manager)
	{
		if (!shouldCreate) return;
		Grid grid = manager.grid;
		bool[][] occupied = new bool[grid.width][];
		for (int i=0; i<occupied.Length; i++)
		{
			occupied[i] = new bool[grid.height];
			for (int j=0; j<occupied[i].Length; j++)
			{
				occupied[i][j] = grid[new GridPoint(i, j)] != GridSpaceOrientation.None;
			}
		}
		PassthroughPlatform[] platforms = GameObject.FindObjectsOfType<PassthroughPlatform>();
		for (int i=0; i<platforms.Length; i++)
		{
			// The platform position is moved left by half its width less half a cell, so the point
			// found is its leftmost cell; each covered cell in that row is then marked.
			GridPoint p = GridUtils.PointAtPosition(grid.width, grid.height, platforms[i].transform.position - new Vector3(platforms[i].width * 0.5f - 0.5f, 0f, 0f));
			for (int j=0; j<platforms[i].width; j++)
			{
				int x = p.x + j;
				if (x >= grid.width || x < 0) continue;
				if (p.y >= grid.height || p.y < 0) continue;
				occupied[x][p.y] = true;
			}
		}
		bool[][] validFrameSpaces = new bool[grid.width][];
		for (int i=0; i<validFrameSpaces.Length; i++)
		{
			validFrameSpaces[i] = new bool[grid.height];
		}
		Wall[] walls = GameObject.FindObjectsOfType<Wall>();
		for (int i=0; i<walls.Length; i++)
		{
			GridPoint p = GridUtils.PointAtPosition(grid.width, grid.height, walls[i].transform.position - new Vector3(walls[i].width * 0.5f - 0.5f, walls[i].height * 0.5f - 0.5f, 0));
			for (int j=0; j<walls[i].width; j++)
			{
				int x = p.x + j;
				// Only rows that leave room for the eight-cell test above are tried, and a
				// candidate cell must be free, with an occupied cell below it unless it is on row
				// 0.
				for (int k=0; k<walls[i].height - 7; k++)
				{
					int y = p.y + k;
					if (x >= grid.width || x < 0) continue;
					if (y >= grid.height || y < 0) continue;
					if (occupied[x][y]) continue;
					if (y > 0 && !occupied[x][y - 1]) continue;
					bool isValid = true;
					for (int n=0; n<8; n++)
					{
						if (y + n >= grid.height)
						{
							isValid = false;
							break;
						}
						if (grid[new GridPoint(x, y + n)] != GridSpaceOrientation.None)
						{
							isValid = false;
							break;
						}
						// All eight cells must be inside the grid with no geometry; platforms only
						// block the lower seven.
						if (n < 7 && occupied[x][y + n])
						{
							isValid = false;
							break;
						}
					}
					if (!isValid) continue;
					validFrameSpaces[x][y] = true;
				}
			}
		}
		List<GridArea> windowSpaces = new List<GridArea>(30);
		for (int i=0; i<grid.height; i++)
		{
			int start = -1;
			for (int j=0; j<grid.width; j++)
			{
				if (validFrameSpaces[j][i])
				{
					// start ends as the run length minus one: a run at x 2 through 13 reaches 11
					// when x 14 breaks it, giving an area from x 2 with width 11.
					start++;
				}
				else
				{
					if (start >= 10)
					{
						GridArea window = new GridArea(new GridPoint(j - start - 1, i), start, 1);
						windowSpaces.Add(window);
					}
					start = -1;
				}
			}
			if (start >= 10)
			{
				GridArea window = new GridArea(new GridPoint(grid.width - start - 1, i), start, 1);
				windowSpaces.Add(window);
			}
		}
		Transform parent = new GameObject("windows").transform;
		for (int i=0; i<windowSpaces.Count; i++)
		{
			GridArea space = windowSpaces[i];
			// A width of 11 fits one window with 4 units left over, so the row is offset by 3 plus
			// half of 4, that is 5.
			int count = space.width / 7;
			float leftOver = space.width - count * 7;
			Vector3 pos = GridUtils.PositionAtPoint(grid.width, grid.height, space.start);
			pos.x += 3f + leftOver * 0.5f;
			pos.y += 4f;
			pos.z = 9.5f;
			for (int j=0; j<count; j++)
			{
				// Random.Range with int bounds excludes 5, so each slot is skipped with a chance
				// of one in five.
				if (Random.Range(0, 5) == 0) continue;
				Transform instance = GameObject.Instantiate(windowPrefabs[Random.Range(0, windowPrefabs.Length)]);
				instance.position = pos + new Vector3(j * 7, 0f, 0f);
				instance.parent = parent;
			}
		}
	}

	public override void Clear()
	{
		return;
	}
}
