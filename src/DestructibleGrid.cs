/*
 * Reads the breakable-block list from the level file and turns it into DestructibleBlock objects
 * placed on the block grid. The constructor only reads data. Initialize must run before StartTurn
 * or Rewind, because those two forward to the blocks that Initialize creates.
 */
using UnityEngine;
using System.IO;

// The level's breakable blocks: cells of the block grid that get a DestructibleBlock each.
public class DestructibleGrid
{
	protected int _width;
	protected int _height;
	/// <summary>
	/// Cell indices into the block grid, as x + y * width, kept in step with _orientations.
	/// </summary>
	protected int[] _indices;
	protected GridSpaceOrientation[] _orientations;
	protected DestructibleBlock[] _blocks;

	public DestructibleGrid(BinaryReader reader, Grid grid)
	{
		_width = grid.width;
		_height = grid.height;
		_indices = new int[reader.ReadUInt16()];
		_orientations = new GridSpaceOrientation[_indices.Length];
		for (int i = 0; i < _indices.Length; i++)
		{
			_indices[i] = reader.ReadUInt16();
			_orientations[i] = (GridSpaceOrientation)reader.ReadByte();
		}
	}

	public void Initialize(DestructibleBlock prefab, BlockCollection collection, BlockCollection destroyedCollection)
	{
		Transform parent = new GameObject("destructibleBlocks").transform;
		_blocks = new DestructibleBlock[_indices.Length];
		for (int i = 0; i < _blocks.Length; i++)
		{
			// Each index is decoded with the grid size; for example, index 7 on a 5-wide grid is
			// cell (2, 1).
			_blocks[i] = Object.Instantiate(prefab, GridUtils.PositionAtIndex(_width, _height, _indices[i]), Quaternion.identity);
			_blocks[i].transform.SetParent(parent, true);
			_blocks[i].Initialize(_orientations[i], collection, destroyedCollection);
		}
	}

	public void StartTurn()
	{
		for (int i = 0; i < _blocks.Length; i++)
		{
			_blocks[i].StartTurn();
		}
	}

	public void Rewind()
	{
		for (int i = 0; i < _blocks.Length; i++)
		{
			_blocks[i].Rewind();
		}
	}
}
