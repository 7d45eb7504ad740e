/*
 * Edits one level through two boards: the loaded level (puzzle, answer and move target) and a
 * working board that SetBlock, RotateBlock and SetBoardSize change. SaveAnswer and SavePuzzle copy
 * the working board into the level and send the whole level, while LoadAnswer and LoadPuzzle copy
 * one of its boards back. Level loads and saves go through Send, which waits a frame and drops any
 * request made while one is in flight. Answers come back through the GameDataServerListener
 * methods, which set the current mode, stage and level that the next save uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the level being edited across scenes (its object is DontDestroyOnLoad) and talks to the
/// level server. Requests are sent on the next frame, as a network answer would come, so the
/// scene's loading box is shown before the answer replaces it.
/// </summary>
public class LevelEditManager : MonoBehaviour, GameDataServerListener
{
    static LevelEditManager instance;

    public static LevelEditManager Instance
    {
        get
        {
            // Unity's == makes a destroyed manager count as null, so a new one is made then.
            if (instance == null)
            {
                var go = new GameObject("LevelEditManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LevelEditManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Gets success and a message: empty on success, the server's reason on failure.
    /// </summary>
    public event Action<bool, string> onLevelLoaded;

    GameDataServer server;
    List<string> levelList = new List<string>();
    // The level as loaded or saved, and the board being edited.
    GameLevelData level = new GameLevelData();
    GameBoardData board = new GameBoardData();
    Action<bool, string> onSaved;
    /// <summary>
    /// True from Send until the next frame, so IsLoading already holds before the server sees the
    /// request.
    /// </summary>
    bool pending;

    /// <summary>
    /// Counts load answers, failed ones included.
    /// </summary>
    public int LoadCount { get; private set; }
    public int CurrentMode { get; private set; }
    public int CurrentStage { get; private set; }
    public int CurrentLevel { get; private set; }

    public bool IsLoading
    {
        get { return pending || server.IsLoading; }
    }

    public int BoardSize
    {
        get { return board.size; }
    }

    public int TargetMove
    {
        get { return level.targetMove; }
    }

    void Awake()
    {
        server = new GameDataServer(this, this);
        level.SetSize(GameLevelData.MIN_SIZE);
        board.SetSize(GameLevelData.MIN_SIZE);
        CurrentMode = CurrentStage = CurrentLevel = 1;
    }

    public void LoadLevelList()
    {
        server.LoadLevelList();
    }

    public void LoadLevel(int mode, int stage, int level)
    {
        Send(() => server.LoadLevel(mode, stage, level));
    }

    void Send(Action request)
    {
        // A request made while another is waiting or running is dropped without an answer.
        if (IsLoading) { return; }
        pending = true;
        StartCoroutine(SendRt(request));
    }

    IEnumerator SendRt(Action request)
    {
        yield return null;
        // Cleared before the call, so from here IsLoading reports only the server's own state.
        pending = false;
        request();
    }

    public bool SetBoardSize(int size)
    {
        // Returns true only when the size changed; the same size leaves the board untouched.
        if (board.size == size) { return false; }
        board.SetSize(size);
        return true;
    }

    public void SetTargetMove(int v)
    {
        level.targetMove = v;
    }

    public BlockData GetBlock(Int2 pos)
    {
        return board.GetBlock(pos);
    }

    public void SetBlock(Int2 pos, BlockData block)
    {
        board.SetBlock(pos, block);
    }

    public void RotateBlock(Int2 pos)
    {
        board.SetBlock(pos, board.GetBlock(pos).Rotate());
    }

    public void SaveAnswer(Action<bool, string> done)
    {
        level.answer.CopyFrom(board);
        Save(done);
    }

    public void SavePuzzle(Action<bool, string> done)
    {
        level.puzzle.CopyFrom(board);
        Save(done);
    }

    void Save(Action<bool, string> done)
    {
        onSaved = done;
        // Saved under the numbers the last load answer set, even a failed one.
        Send(() => server.SaveLevel(CurrentMode, CurrentStage, CurrentLevel, level));
    }

    public void LoadAnswer()
    {
        board.CopyFrom(level.answer);
    }

    public void LoadPuzzle()
    {
        board.CopyFrom(level.puzzle);
    }

    public GameLevelData CloneLevelData()
    {
        return level.Clone();
    }

    public void CopyFrom(GameLevelData data)
    {
        level = data.Clone();
        LoadAnswer();
    }

    static string LevelName(int mode, int stage, int level)
    {
        return GameDataServer.ModeAndStage(mode, stage) + "-" + level;
    }

    public bool ContainsStage(int mode, int stage)
    {
        string prefix = GameDataServer.ModeAndStage(mode, stage) + "-";
        // The trailing dash makes the prefix stop where the level number starts, matching
        // LevelName's form.
        return levelList.Exists(name => name.StartsWith(prefix));
    }

    public bool ContainsLevel(int mode, int stage, int level)
    {
        return levelList.Contains(LevelName(mode, stage, level));
    }

    void GameDataServerListener.OnLoadLevelListFailed(string reason)
    {
        Debug.Log("LevelEditManager: no level list: " + reason);
    }

    void GameDataServerListener.OnLoadLevelList(List<string> list)
    {
        levelList = list;
    }

    // A level that fails to load still becomes the current one, with the board kept, so it can be
    // made and saved as a new level.
    void GameDataServerListener.OnLoadLevelFailed(int mode, int stage, int level, string reason)
    {
        OnLoaded(mode, stage, level, false, reason);
    }

    void GameDataServerListener.OnLoadLevel(int mode, int stage, int level, GameLevelData data)
    {
        // The board shows the loaded answer before listeners hear of the load.
        this.level = data;
        LoadAnswer();
        OnLoaded(mode, stage, level, true, string.Empty);
    }

    void OnLoaded(int mode, int stage, int level, bool success, string msg)
    {
        CurrentMode = mode;
        CurrentStage = stage;
        CurrentLevel = level;
        LoadCount++;
        if (onLevelLoaded != null) { onLevelLoaded(success, msg); }
    }

    void GameDataServerListener.OnSaveLevelResult(bool success, string reason)
    {
        // A saved level joins the list, so the dropdowns mark it.
        if (success && !ContainsLevel(CurrentMode, CurrentStage, CurrentLevel))
        {
            levelList.Add(LevelName(CurrentMode, CurrentStage, CurrentLevel));
        }
        // Cleared before the call, so a done that saves again keeps its own callback.
        var done = onSaved;
        onSaved = null;
        if (done != null) { done(success, reason); }
    }
}
