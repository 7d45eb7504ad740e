/*
 * Holds a square board of size × size cells as a flat row-major list of ints, each cell decoded
 * with BlockData.CreateFrom and stored back with ToInt. JsonIO attributes map the two fields to
 * "size" and "blocks". The constructor leaves the list empty, so SetSize must run before cells
 * hold data. Path searching is handed to GameBoardFindPath with the raw list and size.
 */
using System;
using System.Linq;
using System.Collections.Generic;

[JsonIO.DataSerializable]
public class GameBoardData
{
	[JsonIO.DataName("size")]
	public int size;

	[JsonIO.DataName("blocks")]
	public List<int> blocks;

	public GameBoardData ()
	{
		blocks = new List<int> ();
	}

	public void SetSize(int size)
	{
		this.size = size;
		var count = size * size;

		if (count > blocks.Capacity)
		{
			blocks.Capacity = count;
		}

		// Every cell is reset to encoded 0; for size 3 the list ends with 9 zeros.
		blocks.Clear ();

		for (int i = 0; i < count; ++i)
		{
			blocks.Add (0);
		}
	}

	public BlockData GetBlock(Int2 pos)
	{
		// Only the flat index is range-checked: with size 3, pos (3,0) gives index 3, the first
		// cell of row 1.
		var index = pos.y * size + pos.x;

		if (index >= 0 && index < blocks.Count)
		{
			return BlockData.CreateFrom (blocks [index]);
		}
		else
		{
			// Positions outside the list read as the block decoded from 0.
			return BlockData.CreateFrom (0);
		}
	}

	public void SetBlock(Int2 pos, BlockData dat)
	{
		var index = pos.y * size + pos.x;

		// Writes outside the list are dropped silently.
		if (index >= 0 && index < blocks.Count)
		{
			blocks [index] = dat.ToInt ();
		}
	}

	public void CopyFrom(GameBoardData src)
	{
		this.size = src.size;
		this.blocks.Clear ();
		// Copies the int values, so the copy and src do not share a list.
		this.blocks.AddRange (src.blocks);
	}

	public GameBoardData Clone()
	{
		var cp = new GameBoardData ();
		cp.CopyFrom (this);
		return cp;
	}

	public int CountBlocks(Func<BlockData, bool> f)
	{
		var count = 0;

		for (var i = 0; i < blocks.Count; i++)
		{
			if (f (BlockData.CreateFrom (blocks [i])))
			{
				count++;
			}
		}

		return count;
	}

	public Int2 FindBlockWithType(BlockType blockType)
	{
		for(var i = 0; i < blocks.Count; i++)
		{
			var b = BlockData.CreateFrom (blocks [i]);

			if (b.type == blockType)
			{
				// Turns the flat index back into (x, y): with size 3, i = 5 gives (2, 1).
				return new Int2 (i % size, i / size);
			}
		}

		return new Int2 (-1, -1);
	}

	public int CountBlockWithType(BlockType blockType)
	{
		int count = 0;

		for (var i = 0; i < blocks.Count; i++)
		{
			var b = BlockData.CreateFrom (blocks [i]);

			if (b.type == blockType)
			{
				count++;
			}
		}

		return count;
	}

	public Int2 FindStartBlock()
	{
		return FindBlockWithType (BlockTypes.start);
	}

	public int CountGoalBlocks()
	{
		return CountBlockWithType (BlockTypes.goal);
	}

	public bool FindPath(Int2 startPos, int goalIndex, Action<Int2> onPoint = null)
	{
		return GameBoardFindPath.FindPath (blocks, size, startPos, goalIndex, onPoint);
	}

	public void RemoveStars()
	{
		for(int i = 0; i < blocks.Count; i++)
		{
			var b = BlockData.CreateFrom (blocks [i]);

			if (b.item)
			{
				b.item = false;
				// Re-encodes the decoded block with only its item flag cleared.
				blocks [i] = b.ToInt ();
			}
		}
	}

	public int CountBlocksOfType(BlockType blockType)
	{
		var count = 0;

		for(int i = 0; i < blocks.Count; i++)
		{
			var b = BlockData.CreateFrom (blocks [i]);

			if (b.type == blockType)
			{
				count++;
			}
		}

		return count;
	}
}
