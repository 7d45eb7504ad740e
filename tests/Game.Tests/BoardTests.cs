/*
 * Checks level loading through GameDataServer, path finding over boards written as block codes,
 * and the round trip of a block through its code. A Listener component records each server
 * callback. Load builds one, asks for mode 1 stage 1, and steps the host once, because the level
 * answer arrives on the next step and not during the call. Path runs FindPath from the start block
 * and gathers the visited cells in order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	class Listener : MonoBehaviour, GameDataServerListener
	{
		public GameLevelData data;
		public string failed, listFailed, saved;
		public void OnLoadLevelListFailed(string reason) { listFailed = reason; }
		public void OnLoadLevelList(List<string> list) { }
		public void OnLoadLevelFailed(int mode, int stage, int level, string reason) { failed = reason; }
		public void OnLoadLevel(int mode, int stage, int level, GameLevelData data) { this.data = data; }
		public void OnSaveLevelResult(bool ok, string reason) { saved = ok + " " + reason; }
	}

	/// <summary>
	/// Gives null when the level failed, since only OnLoadLevel sets data.
	/// </summary>
	static GameLevelData Load(int level, Listener l = null)
	{
		l = l ?? Host.Build<Listener>();
		var server = new GameDataServer(l, l);
		server.LoadLevel(1, 1, level);
		Host.Step();
		return l.data;
	}

	// Block codes: type id + rotation * 16 + 64 for a star.
	const int S = 1, G = 2, I = 3, L = 4, T = 5;
	/// <summary>
	/// R(L, 3) = 4 + 3 * 16 = 52, the corner seen in level 1. Adding 64 stars a block, so 67 is a
	/// starred straight and 83 a starred straight turned once.
	/// </summary>
	static int R(int type, int turns) { return type + turns * 16; }

	/// <summary>
	/// goal picks which goal block to reach, counted in row-major order, and an index with no goal
	/// leaves found false.
	/// </summary>
	static List<Int2> Path(List<int> blocks, int size, int goal, out bool found)
	{
		var cells = new List<Int2>();
		var b = new GameBoardData { size = size, blocks = blocks };
		found = b.FindPath(b.FindStartBlock(), goal, cells.Add);
		return cells;
	}

	static string Str(List<Int2> cells) { return string.Join(" ", cells.ConvertAll(p => p.x + "," + p.y)); }

	[Fact]
	public void LevelServiceLoadsShippedLevelAndAnswersFailures()
	{
		var l = Host.Build<Listener>();
		var data = Load(1, l);
		Assert.Equal(1, data.targetMove);
		Assert.Equal(4, data.puzzle.size);
		Assert.Equal(new[] { 1, 67, 67, 52, 0, 0, 0, 83, 0, 0, 0, 50, 0, 0, 0, 0 }, data.answer.blocks);
		Assert.Equal(new[] { 1, 67, 0, 52, 0, 0, 67, 83, 0, 0, 0, 50, 0, 0, 0, 0 }, data.puzzle.blocks);

		var server = new GameDataServer(l, l);
		server.LoadLevel(1, 1, 3);
		Host.Step();
		Assert.Equal("File not found!", l.failed);
		server.LoadLevelList();
		// Listing and saving answer at once, without a step, and both report Disabled.
		Assert.Equal("Disabled", l.listFailed);
		server.SaveLevel(1, 1, 1, data);
		Assert.Equal("False Disabled", l.saved);
	}

	[Fact]
	public void ShippedAnswersReachTheGoalAndPuzzlesDoNot()
	{
		var expected = new[] { "0,0 1,0 2,0 3,0 3,1 3,2", "0,3 0,2 1,2 2,2 2,1 2,0" };
		for (int level = 1; level <= 2; level++)
		{
			var data = Load(level);
			bool found;
			Assert.Equal(expected[level - 1], Str(Path(data.answer.blocks, 4, 0, out found)));
			Assert.True(found);
			Assert.Empty(Path(data.puzzle.blocks, 4, 0, out found));
			Assert.False(found);
			Assert.Equal(3, data.puzzle.CountBlocks(b => b.item));
		}
	}

	[Fact]
	public void PathFollowsOnlySidesThatFaceEachOther()
	{
		bool found;
		// Start right, corner left-up, goal down: a turn.
		var turn = new List<int> { S, R(L, 3), 0, R(G, 3) };
		// Cells print as x,y with index = y * size + x, so on a 2-wide board index 1 is 1,0 and
		// index 3 is 1,1.
		Assert.Equal("0,0 1,0 1,1", Str(Path(turn, 2, 0, out found)));
		Assert.True(found);

		// The corner turned once more opens right-down: it no longer faces the start.
		turn[1] = BlockData.CreateFrom(turn[1]).Rotate().ToInt();
		Path(turn, 2, 0, out found);
		Assert.False(found);

		// A vertical straight beside the start does not face it.
		Path(new List<int> { S, R(I, 1), G, 0, 0, 0, 0, 0, 0 }, 3, 0, out found);
		Assert.False(found);

		// Dead end: the straight leads to a blank, the goal lies elsewhere; no such goal index.
		Path(new List<int> { S, I, 0, 0, 0, 0, 0, 0, R(G, 3) }, 3, 0, out found);
		Assert.False(found);
		Path(new List<int> { S, I, G, 0 }, 2, 1, out found);
		Assert.False(found);
	}

	[Fact]
	public void BranchReachesBothGoalsInRowMajorOrder()
	{
		// Start at the bottom opening up, a T opening left, right and down, goals on both sides.
		var board = new List<int> { 0, R(S, 3), 0, R(G, 2), T, G, 0, 0, 0 };
		bool found;
		Assert.Equal("1,0 1,1 0,1", Str(Path(board, 3, 0, out found)));
		Assert.True(found);
		Assert.Equal("1,0 1,1 2,1", Str(Path(board, 3, 1, out found)));
		Assert.True(found);
	}

	[Fact]
	public void BlocksKeepTypeRotationAndStarThroughTheirInt()
	{
		var b = BlockData.CreateFrom(BlockTypes.branch).Rotate().Rotate();
		b.item = true;
		var c = BlockData.CreateFrom(b.ToInt());
		Assert.True(c.type == BlockTypes.branch && c.item && c.rotation == 2 && c == b);
		Assert.True(c != BlockData.CreateFrom(BlockTypes.branch));
		Assert.True(b == c.Rotate().Rotate().Rotate().Rotate());

		var blank = BlockData.CreateFrom(0);
		Assert.True(blank.IsBlank && blank.type.IsBlank && blank == BlockData.CreateFrom(BlockTypes.blank));
		blank.item = true;
		Assert.False(BlockData.CreateFrom(blank.ToInt()).IsBlank);
		Assert.True(BlockData.CreateFrom(BlockTypes.start).type.IsStart && BlockTypes.all[2].IsGoal);
	}
}
