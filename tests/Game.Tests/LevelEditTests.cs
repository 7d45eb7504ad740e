/*
 * Tests the level editor scene: opening on the first level, editing the board by clicks and drags,
 * the dropdowns, saving and loading answer and puzzle boards, copying from another level,
 * verifying a stage, play-testing and leaving with the back key. Open loads the scene and waits
 * 0.3 s before caching the scene, manager and UI, so each test calls it first. The board is read
 * back as text, and pointer events are built in screen pixels from cell coordinates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelEditTests : GameTest
{
	// Boards of the level files as BoardMesh draws them (top row first).
	const string A1 = "....\n...▽\n...┃\n▶━━┘", Q1 = "....\n...▽\n..━┃\n▶━.┘";
	const string A2 = "▼...\n┗━┐.\n..┃.\n─.△.", Q2 = "▼...\n┗━.┐\n..┃.\n─.△.";

	LevelEditScene scene;
	LevelEditManager mgr;
	LevelEditUI ui;

	void Open()
	{
		Host.LoadScene("LevelEdit");
		Host.Run(0.3f);
		scene = (LevelEditScene)SceneScript.Current;
		mgr = LevelEditManager.Instance;
		ui = scene.editUi;
	}

	string Board { get { return scene.board.cellsText.text; } }
	EventTrigger BoardTrigger { get { return scene.board.GetComponent<EventTrigger>(); } }
	/// <summary>
	/// Returns null while the loading box is hidden, so null means no message is showing.
	/// </summary>
	string Message { get { return ui.loadingBox.gameObject.activeSelf ? ui.loadingBox.messageText.text : null; } }
	static string Scene { get { return SceneManager.GetActiveScene().name; } }

	// The board sits at the screen's origin, 100 pixels per cell.
	static PointerEventData At(float x, float y) { return new PointerEventData { position = new Vector2(x, y) }; }
	/// <summary>
	/// Cell(3, 0) gives (350, 50), the centre of that cell; y counts from the bottom, so row 0 is
	/// the last line of Board.
	/// </summary>
	static PointerEventData Cell(int x, int y) { return At(x * 100 + 50, y * 100 + 50); }

	/// <summary>
	/// One frame is stepped after the click so its result is visible.
	/// </summary>
	static void Click(Button b) { b.OnPointerClick(new PointerEventData()); Host.Step(); }

	void Drag(EventTrigger t, PointerEventData from, PointerEventData to)
	{
		t.OnBeginDrag(from);
		t.OnDrag(to);
		t.OnEndDrag(to);
	}

	void DropItem(int index, int x, int y)
	{
		// Palette items are dragged from below the board onto the target cell.
		Drag(scene.itemList.transform.GetChild(index).GetComponent<EventTrigger>(), At(0, -100), Cell(x, y));
	}

	[Fact]
	public void OpensFirstLevelWithDropdownsFilled()
	{
		Open();
		Assert.Equal(A1, Board);
		var dds = new[] { ui.modeDropdown, ui.stageDropdown, ui.levelDropdown, ui.targetMoveDropdown, ui.sizeDropdown };
		Assert.Equal(new[] { 3, 15, 52, 50, 3 }, dds.Select(d => d.options.Count));
		Assert.Equal("Star Mode|STAGE 1 |LEVEL 1 |1|4x4", string.Join("|", dds.Select(d => d.captionText)));
		Assert.Null(Message);
	}

	[Fact]
	public void ClickTurnsDragMovesOrDeletesPaletteAndStarsPlace()
	{
		Open();
		// A click turns the bottom-right corner ┘ into └.
		BoardTrigger.OnPointerClick(Cell(3, 0));
		BoardTrigger.OnBeginDrag(Cell(3, 1));
		Assert.Equal("┃", scene.board.draggingText.text);
		// The ┃ picked up at (3, 1) is dropped at (1, 2), and the drag label hides.
		BoardTrigger.OnEndDrag(Cell(1, 2));
		Assert.False(scene.board.draggingText.gameObject.activeSelf);
		// Dropping a piece off the board deletes it.
		Drag(BoardTrigger, Cell(2, 0), At(-10, 50));
		Drag(BoardTrigger, Cell(0, 1), Cell(0, 2)); // an empty cell does not drag
		DropItem(2, 0, 3);
		DropItem(5, 0, 3); // star on a straight piece: on
		DropItem(5, 1, 0); // and off again
		DropItem(5, 0, 0); // never on the start
		// A dropped star toggles on a straight piece, drawn ━ with a star and ─ without.
		Assert.Equal("━...\n.┃.▽\n....\n▶─.└", Board);
	}

	[Fact]
	public void SizeEmptiesBoardOtherDropdownsLoadOrFail()
	{
		Open();
		ui.sizeDropdown.value = 1;
		// Size option 1 empties the board to 5x5.
		Assert.Equal(".....\n.....\n.....\n.....\n.....", Board);
		ui.targetMoveDropdown.value = 7;
		Assert.Equal(7, mgr.TargetMove);

		ui.levelDropdown.value = 1;
		// Loading.. shows at once, and the level arrives on the next frame.
		Assert.Equal("Loading..", Message);
		Host.Step();
		Assert.Equal(A2, Board);
		Assert.Equal("4x4", ui.sizeDropdown.captionText);
		Assert.Null(Message);

		ui.levelDropdown.value = 2;
		Host.Step();
		Assert.Equal("File not found!", Message);
		// A missing file keeps the board and moves to level 3.
		Assert.Equal(A2, Board); // kept, to be saved as the new level 3
		Assert.Equal(3, mgr.CurrentLevel);

		ui.modeDropdown.value = 1;
		Host.Step();
		Assert.Equal("File not found!", Message);
		// Changing the mode resets to stage 1, level 1, and that file is missing as well.
		Assert.Equal("2 1 1", mgr.CurrentMode + " " + mgr.CurrentStage + " " + mgr.CurrentLevel);
	}

	[Fact]
	public void SaveKeepsBoardsInLevelAndLoadPutsThemBack()
	{
		Open();
		BoardTrigger.OnPointerClick(Cell(3, 0));
		Click(ui.saveAnswerBtn);
		// Saving reports Disabled, yet the later loads show both boards kept in the level.
		Assert.Equal("Disabled", Message);
		Click(ui.loadPuzzleBtn);
		Assert.Equal(Q1, Board);
		// The click turns the puzzle's start ▶ into ▼.
		BoardTrigger.OnPointerClick(Cell(0, 0));
		Click(ui.savePuzzleBtn);
		Assert.Equal("Disabled", Message);
		Click(ui.loadAnswerBtn);
		Assert.Equal("....\n...▽\n...┃\n▶━━└", Board);
		Click(ui.loadPuzzleBtn);
		Assert.Equal("....\n...▽\n..━┃\n▼━.┘", Board);
	}

	[Fact]
	public void CopyFromAnotherLevel()
	{
		Open();
		var p = scene.copyFromPopup;
		Click(ui.loadOtherBtn);
		p.levelDropdown.value = 1;
		Click(p.okBtn);
		Assert.False(p.gameObject.activeSelf);
		Assert.Equal(A2, Board);
		// The copied boards replace the current ones, but the edited level stays 1.
		Assert.Equal(1, mgr.CurrentLevel);
		Click(ui.loadPuzzleBtn);
		Assert.Equal(Q2, Board);

		Click(ui.loadOtherBtn);
		p.levelDropdown.value = 2;
		Click(p.okBtn);
		Assert.Equal("File not found!", Message);
		// A missing source leaves the boards unchanged.
		Assert.Equal(Q2, Board);
	}

	[Fact]
	public void VerifyStopsAtFirstMissingLevel()
	{
		Open();
		var v = scene.verifyLevelsPopup;
		Click(ui.verifyStageBtn);
		Host.Run(0.5f);
		Assert.Equal("Loading 1-1-3..", v.titleText.text);
		// Verification stops at the first missing level, 1-1-3, and then hides Cancel.
		Assert.Equal("1-1-3: <color=red>does not exists</color>\nCompleted!", v.logText.text);
		Assert.False(v.cancelBtn.gameObject.activeSelf);
		Click(v.okBtn.Button);
		Assert.False(v.gameObject.activeSelf);
	}

	[Fact]
	public void PlayTestGetsACopyThroughLoading()
	{
		Open();
		Click(ui.playBtn);
		var data = PlayScene.dataFromLevelEditor;
		mgr.SetBlock(new Int2(0, 3), BlockData.CreateFrom(BlockTypes.start));
		mgr.SaveAnswer(null);
		// Edits made after Play leave the handed-over data as it was, so it is a copy.
		Assert.Equal(new[] { 1, 67, 67, 52, 0, 0, 0, 83, 0, 0, 0, 50, 0, 0, 0, 0 }, data.answer.blocks);
		Assert.Equal("LevelEdit", Scene);
		Host.Run(0.3f);
		// The scene goes to Loading after 0.3 s and reaches Play by 0.7 s.
		Assert.Equal("Loading", Scene);
		Host.Run(0.4f);
		Assert.Equal("Play", Scene);
		Assert.Equal(1, LevelPlayData.CurrentLevel);
	}

	[Fact]
	public void BackKeyFadesThroughLoadingAndTheEditorComesBackAsLeft()
	{
		Open();
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		// The back key starts a fade of the popup canvas.
		Assert.InRange(scene.popupCanvas.GetComponentsInChildren<CanvasGroup>().Single().alpha, 0.01f, 0.99f);
		Host.Run(0.2f);
		Assert.Equal("Loading", Scene);
		Host.Run(0.15f);
		// Loading is held for about 0.3 s before Main opens.
		Assert.Equal("Loading", Scene); // held 0.3 s
		Host.Run(0.25f);
		Assert.Equal("Main", Scene);

		LevelEditScene.Load(SceneScript.Current);
		Host.Run(0.8f);
		Assert.Equal("LevelEdit", Scene);
		scene = (LevelEditScene)SceneScript.Current;
		Assert.Equal(A1, Board);
		// The board is as it was left, and LoadCount still 1 shows the level file was not loaded
		// again.
		Assert.Equal(1, mgr.LoadCount);
	}
}
