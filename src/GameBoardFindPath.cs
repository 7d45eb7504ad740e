using System;
using System.Collections.Generic;

public static class GameBoardFindPath
{
	// Steps for the sides 1 up, 2 right, 4 down, 8 left.
	static readonly int[] dx = { 0, 1, 0, -1 };
	static readonly int[] dy = { 1, 0, -1, 0 };

	/// <summary>
	/// Searches outward from the start block through neighbours whose paths face each other. True when
	/// the goal numbered goalIndex (row-major order) is reached; onPoint then gets each cell of the
	/// path from start to goal.
	/// </summary>
	public static bool FindPath(List<int> blocks, int size, Int2 start, int goalIndex, Action<Int2> onPoint)
	{
		int goal = -1;
		for (int i = 0, n = 0; i < blocks.Count && goal < 0; i++)
		{
			if (BlockData.CreateFrom(blocks[i]).type.IsGoal && n++ == goalIndex)
			{
				goal = i;
			}
		}

		int first = start.y * size + start.x;
		if (goal < 0 || start.x < 0 || start.x >= size || first < 0 || first >= blocks.Count)
		{
			return false;
		}

		// Breadth first; from[i] is the cell the search came from, -1 when not reached.
		var from = new int[blocks.Count];
		for (int i = 0; i < from.Length; i++) { from[i] = -1; }
		from[first] = first;
		var queue = new Queue<int>();
		queue.Enqueue(first);

		while (queue.Count > 0)
		{
			int cur = queue.Dequeue();
			if (cur == goal)
			{
				if (onPoint != null)
				{
					var path = new List<int>();
					for (int c = goal; c != first; c = from[c]) { path.Add(c); }
					path.Add(first);
					for (int k = path.Count - 1; k >= 0; k--) { onPoint(new Int2(path[k] % size, path[k] / size)); }
				}
				return true;
			}

			int sides = BlockData.CreateFrom(blocks[cur]).Sides;
			for (int d = 0; d < 4; d++)
			{
				int x = cur % size + dx[d], y = cur / size + dy[d];
				if ((sides & (1 << d)) == 0 || x < 0 || x >= size || y < 0 || y >= size) { continue; }

				int next = y * size + x;
				// The neighbour must open to the opposite side.
				if (from[next] < 0 && (BlockData.CreateFrom(blocks[next]).Sides & (1 << ((d + 2) & 3))) != 0)
				{
					from[next] = cur;
					queue.Enqueue(next);
				}
			}
		}
		return false;
	}
}
