/*
 * Runs the level editor scene. UI events arrive through ILevelEditScene, and board clicks, board
 * drags and item-list drags arrive as callbacks; each is applied to the shared LevelEditManager,
 * and the board mesh and dropdowns are then redrawn from the manager's state. The manager holds
 * the level, and the BoardMesh is only repainted from it by UpdateBoard. Loads and saves run
 * asynchronously: a call starts the work and shows the loading box, and the manager's
 * onLevelLoaded event or the save callback later refreshes the view. Dropdown indices start at 0
 * while mode, stage and level IDs start at 1, so values are shifted by one in both directions.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Events that LevelEditUI forwards from its dropdowns and buttons; the changed handlers receive
/// the zero-based option index.
/// </summary>
public interface ILevelEditScene
{
    void OnModeChanged(int v);
    void OnStageChanged(int v);
    void OnLevelChanged(int v);
    void OnTargetMoveChanged(int v);
    void OnSizeChanged(int v);
    void OnClickSaveAnswer();
    void OnClickLoadAnswer();
    void OnClickSavePuzzle();
    void OnClickLoadPuzzle();
    void OnClickPlayBtn();
    void OnClickLoadOtherBtn();
    void OnClickVerifyStageBtn();
}

public class LevelEditScene : SceneScript, ILevelEditScene
{
    public static readonly string sceneName = "LevelEdit";

    public BoardMesh board;
    public ItemListForEdit itemList;
    public LevelEditUI editUi;
    public LoadLevelPopup copyFromPopup;
    public VerifyLevelsPopup verifyLevelsPopup;

    /// <summary>
    /// True only between a drag that began on a non-blank board block and its end; the drag and end
    /// handlers do nothing while it is false.
    /// </summary>
    bool boardDragging;
    LevelEditManager mgr;

    public static void Load(SceneScript prevScene)
    {
        LoadingScene.LoadLevel(prevScene.popupCanvas, sceneName);
    }

    protected override void Awake()
    {
        // Assigned first so that the UI's listeners have a target for any event they forward.
        editUi.owner = this;

        base.Awake();
        FadeInOutScreen.StartFadeIn(popupCanvas, 0.2f, null);

        mgr = LevelEditManager.Instance;
        // The manager comes from a static Instance, so OnDestroy removes this handler to stop the
        // manager calling into a destroyed scene.
        mgr.onLevelLoaded += OnLevelLoaded;

        bgmPath = string.Empty;
    }

    protected override void OnDestroy()
    {
        mgr.onLevelLoaded -= OnLevelLoaded;
        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();
        AnalyticsUtil.OnStartScene(sceneName);

        board.onClick = OnClickBoard;
        board.OnDrag(OnBeginDragBoard, OnDragBoard, OnEndDragBoard);
        itemList.onBeginDrag = OnBeginDragItem;
        itemList.onDrag = OnDragItem;
        itemList.onEndDrag = OnEndDragItem;

        // A LoadCount of zero means the manager has loaded nothing yet, so the level list and the
        // first level are fetched; otherwise the view is redrawn from the data the manager already
        // holds.
        if (mgr.LoadCount == 0)
        {
            StartCoroutine(InitialLoadRt());
        }
        else
        {
            OnLevelLoaded();
        }
    }

    

    /// <summary>
    /// Polls IsLoading once per frame, first for the level list so the dropdowns can be filled,
    /// then for level 1-1-1; the board itself is drawn when the manager raises onLevelLoaded.
    /// </summary>
    System.Collections.IEnumerator InitialLoadRt()
    {
        editUi.ShowLoading(true);
        mgr.LoadLevelList();
        while (mgr.IsLoading)
        {
            yield return null;
        }
        editUi.ShowLoading(false);
        UpdateLevelList();

        LoadLevel(1, 1, 1);
        while (mgr.IsLoading)
        {
            yield return null;
        }
    }
    
    void OnClickBoard(Int2 pos)
    {
        mgr.RotateBlock(pos);
        UpdateBoard();
    }
    
    void OnBeginDragBoard(Int2 blockPos, Vector2 screenPos)
    {
        // A blank block cannot be picked up, and boardDragging stays false so the later drag
        // events for this gesture are ignored.
        if (mgr.GetBlock(blockPos).IsBlank) { return; }

        boardDragging = true;
        // Only the mesh shows the cell as empty while dragging; the manager still holds the block,
        // and OnDragBoard reads it from there for the floating preview.
        board.SetBlock(blockPos, BlockData.CreateFrom(BlockTypes.blank));
        OnDragBoard(blockPos, screenPos);
    }

    void OnDragBoard(Int2 blockPos, Vector2 screenPos)
    {
        if (!boardDragging) { return; }

        // Dividing the local position by the block size gives board units, so a value of (2.5,
        // 1.5) lies in the middle of cell (2, 1).
        Vector2 localPos = board.ScreenToLocalPos(screenPos) / board.BlockSizeInScreen;
        board.ShowDraggingAt(mgr.GetBlock(blockPos), localPos, -Vector2.one / 2, -12);
    }

    void OnEndDragBoard(Int2 blockPos, Vector2 screenPos)
    {
        if (!boardDragging) { return; }
        boardDragging = false;

        // Read before the source cell is blanked on the next line.
        BlockData draggingBlock = mgr.GetBlock(blockPos);

        // The source cell is cleared in every case, so a drop outside the board deletes the block;
        // a drop on its own cell puts it back.
        mgr.SetBlock(blockPos, BlockData.CreateFrom(BlockTypes.blank));

        Int2 newPos;
        if (GetBlockPosFromScreen(screenPos, out newPos))
        {
            mgr.SetBlock(newPos, draggingBlock);
        }

        board.HideDragging();
        UpdateBoard();
    }

    /// <summary>
    /// Floors board units to a cell: (3.7, -0.2) becomes (3, -1), which is rejected because y is
    /// below 0. Valid cells run from 0 to BoardSize-1 on both axes, and destPos is written even
    /// when false is returned.
    /// </summary>
    bool GetBlockPosFromScreen(Vector2 screenPos, out Int2 destPos)
    {
        Vector2 boardPos = board.ScreenToLocalPos(screenPos) / board.BlockSizeInScreen;

        destPos.x = Mathf.FloorToInt(boardPos.x);
        destPos.y = Mathf.FloorToInt(boardPos.y);

        int boardSize = mgr.BoardSize;
        if (destPos.x >= 0 && destPos.x < boardSize && destPos.y >= 0 && destPos.y < boardSize)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// No drag state is kept for items; every event looks the block up again by its list index.
    /// </summary>
    void OnBeginDragItem(int index, Vector2 screenPos)
    {
        BlockData draggingBlock = itemList.GetBlockData(index);
        Debug.LogFormat("OnBeginDragItem i={0} t={1}", index, draggingBlock.type);
        OnDragItem(index, screenPos);
    }

    void OnDragItem(int index, Vector2 screenPos)
    {
        BlockData draggingBlock = itemList.GetBlockData(index);

        Vector2 localPos = board.ScreenToLocalPos(screenPos) / board.BlockSizeInScreen;
        board.ShowDraggingAt(draggingBlock, localPos, -Vector2.one / 2, -12);
    }

    void OnEndDragItem(int index, Vector2 screenPos)
    {
        BlockData draggingBlock = itemList.GetBlockData(index);

        Int2 newPos;
        if (GetBlockPosFromScreen(screenPos, out newPos))
        {
            var currentBlock = mgr.GetBlock(newPos);
            // Dropping an item-flagged block onto a non-blank cell toggles that cell's item flag
            // instead of replacing the block; start and goal blocks always end up with the flag
            // cleared.
            if (currentBlock.type.IsBlank == false && draggingBlock.item)
            {
                if (currentBlock.type.IsGoal || currentBlock.type.IsStart)
                {
                    currentBlock.item = false;
                }
                else
                {
                    currentBlock.item = !currentBlock.item;
                }
                mgr.SetBlock(newPos, currentBlock);
            }
            else
            {
                // Any other drop replaces the cell outright, including drops onto blank cells and
                // drops of blocks without the item flag.
                mgr.SetBlock(newPos, draggingBlock);
            }
            UpdateBoard();
        }

        // The preview is hidden even when the drop lands off the board and nothing changes.
        board.HideDragging();
    }

    public void OnModeChanged(int v)
    {
        // Index 2 selects mode 3. Switching the mode reopens the level at stage 1, level 1.
        int modeId = v + 1;
        if (mgr.CurrentMode != modeId)
        {
            LoadLevel(modeId, 1, 1);
        }
    }

    public void OnStageChanged(int v)
    {
        int stageId = v + 1;
        if (mgr.CurrentStage != stageId)
        {
            LoadLevel(mgr.CurrentMode, stageId, 1);
        }
    }

    public void OnLevelChanged(int v)
    {
        int levelId = v + 1;
        if (mgr.CurrentLevel != levelId)
        {
            LoadLevel(mgr.CurrentMode, mgr.CurrentStage, levelId);
        }
    }

    public void OnTargetMoveChanged(int v)
    {
        // The index is passed unchanged, so option i, labelled i, sets a target of i.
        mgr.SetTargetMove(v);
    }

    public void OnSizeChanged(int v)
    {
        // Index 0 maps to MIN_SIZE. The board is redrawn only when the manager accepts the new
        // size.
        int size = v + GameLevelData.MIN_SIZE;
        if (mgr.SetBoardSize(size))
        {
            UpdateBoard();
        }
    }

    

    public void OnClickSaveAnswer()
    {
        mgr.SaveAnswer(OnSaveLevelResult);
        // The box is shown only if the save left the manager loading; OnSaveLevelResult hides it
        // again.
        editUi.ShowLoading(mgr.IsLoading);
    }

    public void OnClickLoadAnswer()
    {
        mgr.LoadAnswer();
        UpdateBoard();
    }

    public void OnClickSavePuzzle()
    {
        mgr.SavePuzzle(OnSaveLevelResult);
        editUi.ShowLoading(mgr.IsLoading);
    }

    public void OnClickLoadPuzzle()
    {
        mgr.LoadPuzzle();
        UpdateBoard();
    }

    public void OnClickPlayBtn()
    {
        // The play scene receives the current IDs and the level data returned by CloneLevelData,
        // not the manager's live object.
        LevelPlayData.CurrentMode = mgr.CurrentMode;
        LevelPlayData.CurrentStage = mgr.CurrentStage;
        LevelPlayData.CurrentLevel = mgr.CurrentLevel;
        PlayScene.dataFromLevelEditor = mgr.CloneLevelData();
        PlayScene.Load(this);
    }

    void ILevelEditScene.OnClickLoadOtherBtn()
    {
        // The popup receives the same dropdown builders, so its labels and star markers match the
        // editor's; a result with null data is a failed load whose message is shown.
        copyFromPopup.Show(InitModeDropdown,
            InitStageDropdown,
            InitLevelDropdown,
            (LoadLevelPopup.Result result) =>
            {
                if (result.data == null)
                {
                    editUi.ShowMessage(result.msg);
                }
                else
                {
                    mgr.CopyFrom(result.data);
                    UpdateBoard();
                    UpdateUI();
                }
            });
    }

    


    void LoadLevel(int mode, int stage, int level)
    {
        LevelEditManager.Instance.LoadLevel(mode, stage, level);
        editUi.ShowLoading(mgr.IsLoading);
    }

    void OnLevelLoaded(bool success, string msg)
    {
        // Hides the loading box on both success and failure before the result is handled.
        editUi.ShowLoading(false);
        if (success)
        {
            OnLevelLoaded();
        }
        else
        {
            editUi.ShowMessage(msg);
        }
    }

    void OnLevelLoaded()
    {
        UpdateLevelList();
        UpdateBoard();
        UpdateUI();
    }

    void UpdateUI()
    {
        // IDs are turned back into indices. The Set methods suppress UI events, so these
        // assignments do not trigger another load.
        editUi.SetMode(mgr.CurrentMode - 1);
        editUi.SetStage(mgr.CurrentStage - 1);
        editUi.SetLevel(mgr.CurrentLevel - 1);
        editUi.SetTargetMove(mgr.TargetMove);
        editUi.SetSize(mgr.BoardSize - GameLevelData.MIN_SIZE);
    }

    void UpdateBoard()
    {
        int boardSize = mgr.BoardSize;
        // The mesh size is set before its cells are filled; every cell is then copied from the
        // manager, row by row.
        board.BoardSize = boardSize;

        for (int y = 0; y < boardSize; y++)
        {
            for (int x = 0; x < boardSize; x++)
            {
                Int2 pos = new Int2(x, y);
                board.SetBlock(pos, mgr.GetBlock(pos));
            }
        }
    }

    void UpdateLevelList()
    {
        InitModeDropdown(editUi.modeDropdown);
        InitStageDropdown(mgr.CurrentMode, editUi.stageDropdown);
        InitLevelDropdown(mgr.CurrentMode, mgr.CurrentStage, editUi.levelDropdown);

        // Fifty target-move options labelled 0 to 49; then three size options, from MIN_SIZE x
        // MIN_SIZE up to (MIN_SIZE+2) x (MIN_SIZE+2).
        LevelEditUI.InitDropdown(editUi.targetMoveDropdown, 50,
            i => i.ToString("0"));

        LevelEditUI.InitDropdown(editUi.sizeDropdown, 3,
            i => (i + GameLevelData.MIN_SIZE) + "x" + (i + GameLevelData.MIN_SIZE));
    }

    public void InitModeDropdown(UnityEngine.UI.Dropdown dd)
    {
        // Only indices 0 to 2 are requested, so the dropdown shows the first three labels.
        LevelEditUI.InitDropdown(dd, 3, i =>
        {
            switch (i)
            {
                case 0: return "Star Mode";
                case 1: return "Move Mode";
                case 2: return "2 Goals Mode";
                case 3: return "Turbo Mode";
                case 4: return "Rotation Mode";
                default: return "MODE " + (i + 1);
            }
        });
    }

    public void InitStageDropdown(int modeID, UnityEngine.UI.Dropdown dd)
    {
        // A trailing asterisk marks each stage the manager reports as existing, for example "STAGE
        // 2 *".
        LevelEditUI.InitDropdown(dd, LevelPlayData.NumStages, i => "STAGE " + (i + 1) +
            " " + (mgr.ContainsStage(modeID, i + 1) ? "*" : string.Empty));
    }

    public void InitLevelDropdown(int modeID, int stageID, UnityEngine.UI.Dropdown dd)
    {
        LevelEditUI.InitDropdown(dd, LevelPlayData.NumLevels, i => "LEVEL " + (i + 1) +
            " " + (mgr.ContainsLevel(modeID, stageID, i + 1) ? "*" : string.Empty));
    }

    public void OnSaveLevelResult(bool success, string msg)
    {
        editUi.ShowLoading(false);
        if (success)
        {
            // Rebuilds the dropdowns so that a newly saved level gains its asterisk.
            UpdateLevelList();
        }
        else
        {
            editUi.ShowMessage(msg);
        }
    }

    public override void OnEscapeKey()
    {
        MainScene.Load(this);
    }


    void ILevelEditScene.OnClickVerifyStageBtn()
    {
        verifyLevelsPopup.Show(mgr.CurrentMode, mgr.CurrentStage);
    }
    
}
