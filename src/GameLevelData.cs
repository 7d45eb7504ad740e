/*
 * Holds one level's target move count and its puzzle and answer boards under the JsonIO names
 * shown. SetSize and RemoveStars apply to both boards, and Clone builds fresh boards filled by
 * CopyFrom.
 */
using UnityEngine;
using JsonIO;

[DataSerializable]
public class GameLevelData {
	[DataName("targetMove")]
	public int targetMove;
	
	[DataName("puzzle")]
	public GameBoardData puzzle;
	[DataName("answer")]
	public GameBoardData answer;
	
	public GameLevelData() {
		puzzle = new GameBoardData();
		answer = new GameBoardData();
	}
	
	public void SetSize(int size) {
		puzzle.SetSize(size);
		answer.SetSize(size);
	}
	
	public static readonly int MIN_SIZE = 4;
	
	/// <summary>
	/// Read from the puzzle board only.
	/// </summary>
	public int Size {
		get { return puzzle.size; }
	}
	
	public GameLevelData Clone() {
		GameLevelData data = new GameLevelData();
		data.targetMove = targetMove;
		data.puzzle.CopyFrom(puzzle);
		data.answer.CopyFrom(answer);
		return data;
	}
	
	public void RemoveStars() {
		puzzle.RemoveStars();
		answer.RemoveStars();
	}
}
