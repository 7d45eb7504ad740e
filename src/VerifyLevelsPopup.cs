/*
 * Checks the levels of one stage in turn and writes any problems to a log text. A coroutine walks
 * level IDs from 1 upward, asks a GameDataServer for each level, and polls until a listener
 * callback fills loadLevelResult. The walk ends at the first level whose failure message matches
 * the not-found texts, or after NumLevels. Each loaded level's answer and puzzle boards are
 * checked for start and goal blocks, for paths from start to goals, for matching start and goal
 * cells, and, outside move mode, for their item counts. When the walk ends, the cancel button is
 * swapped for OK, which closes the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VerifyLevelsPopup : MonoBehaviour, GameDataServerListener
{
    public TextControl titleText;
    public TextControl logText;
    public ButtonControl okBtn;
    public ButtonControl cancelBtn;

    GameDataServer server;
    /// <summary>
    /// Shared between the coroutine, which clears loaded before each request, and the listener
    /// callbacks, which fill it in.
    /// </summary>
    LoadLevelResult loadLevelResult;

    void Awake()
    {
        okBtn.OnClick(OnOkBtn);
        cancelBtn.OnClick(OnCancelBtn);
    }

    public void Show(int modeID, int stageID)
    {
        titleText.text = "Loading..";
        logText.text = string.Empty;
        gameObject.SetActive(true);
        cancelBtn.gameObject.SetActive(true);
        okBtn.gameObject.SetActive(false);
        // A new server is created for each Show, inside VerificationRt.
        StartCoroutine(VerificationRt(modeID, stageID));
    }

    void OnCompleted()
    {
        logText.text += "Completed!";
        cancelBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(true);
    }

    struct LoadLevelResult
    {
        public bool loaded;
        public bool exists;
        public string msg;
        public GameLevelData data;
    }

    IEnumerator VerificationRt(int modeID, int stageID)
    {
        server = new GameDataServer(this, this);

        yield return VerifyStageRt(modeID, stageID);

        OnCompleted();
    }

    IEnumerator VerifyStageRt(int modeID, int stageID)
    {
        int levelID = 1;
        while (levelID <= LevelPlayData.NumLevels)
        {
            yield return VerifyLevelRt(modeID, stageID, levelID);

            // Only a missing level ends the walk; other load errors are logged and the next level
            // is tried. For example, if levels 1 to 7 load and level 8 is not found, level 8 is
            // logged and the walk stops.
            if (!loadLevelResult.exists)
            {
                break;
            }

            levelID++;
        }
    }

    IEnumerator VerifyLevelRt(int modeID, int stageID, int levelID)
    {
        string name = modeID + "-" + stageID + "-" + levelID;
        titleText.text = "Loading " + name + "..";

        // Cleared before the request so that the previous level's result cannot end the wait
        // straight away.
        loadLevelResult.loaded = false;
        server.LoadLevel(modeID, stageID, levelID);
        while (!loadLevelResult.loaded)
        {
            yield return null;
        }

        // A non-empty message always means the load failed.
        if (string.IsNullOrEmpty(loadLevelResult.msg) == false)
        {
            if (!loadLevelResult.exists)
            {
                LogError(name, "does not exists");
            }
            else
            {
                LogError(name, loadLevelResult.msg);
            }
            yield break;
        }

        if (!VerifyLevelData(modeID, name, loadLevelResult.data))
        {
            yield break;
        }
    }

    /// <summary>
    /// True only if a path exists from the start block to every goal index; a board with no goals
    /// passes.
    /// </summary>
    bool VerifyData(GameBoardData data)
    {
        Int2 startPos = data.FindStartBlock();
        int n = data.CountGoalBlocks();
        for (int goalIndex = 0; goalIndex < n; goalIndex++)
        {
            if (!data.FindPath(startPos, goalIndex))
            {
                return false;
            }
        }
        return true;
    }

    bool VerifyLevelData(int modeID, string name, GameLevelData data)
    {
        if (!VerifyBoard(name + "-A", data.answer))
        {
            return false;
        }

        // A missing path on the answer is logged but does not stop the remaining checks.
        if (!VerifyData(data.answer))
        {
            LogError(name + "-A", "cannot find path.");
        }

        if (!VerifyBoard(name + "-Q", data.puzzle))
        {
            return false;
        }

        // A puzzle that is already solvable fails.
        if (VerifyData(data.puzzle))
        {
            LogError(name + "-Q", "already has path.");
            return false;
        }

        // Compares the blocks of both boards at the start and goal positions found on the answer
        // board, using the single goal position that FindBlockWithType returns.
        Int2 answerStartPos = data.answer.FindStartBlock();
        Int2 answerGoalPos = data.answer.FindBlockWithType(BlockTypes.goal);
        if (data.answer.GetBlock(answerStartPos) != data.puzzle.GetBlock(answerStartPos))
        {
            LogError(name + "-Q", "incorrect start block position.");
            return false;
        }

        if (data.answer.GetBlock(answerGoalPos) != data.puzzle.GetBlock(answerGoalPos))
        {
            LogError(name + "-Q", "incorrect goal block position.");
            return false;
        }

        // Outside move mode, both boards must contain exactly NumStarsPerLevel blocks with the
        // item flag.
        if (!LevelPlayData.IsMoveMode(modeID))
        {
            if (data.answer.CountBlocks(d => { return d.item; }) != LevelPlayData.NumStarsPerLevel)
            {
                LogError(name + "-A", "incorrect number of stars.");
                return false;
            }

            if (data.puzzle.CountBlocks(d => { return d.item; }) != LevelPlayData.NumStarsPerLevel)
            {
                LogError(name + "-Q", "incorrect number of stars.");
                return false;
            }
        }

        return true;
    }

    bool VerifyBoard(string name, GameBoardData data)
    {
        // Only checks that at least one goal block and one start block exist; their counts are not
        // limited otherwise.
        int goalBlockCount = data.CountBlocksOfType(BlockTypes.goal);
        if (goalBlockCount == 0)
        {
            LogError(name, "Goal block does not exists.");
            return false;
        }

        int startBlockCount = data.CountBlocksOfType(BlockTypes.start);
        if (startBlockCount == 0)
        {
            LogError(name, "Start block does not exists.");
            return false;
        }
        return true;
    }

    void LogError(string name, string msg)
    {
        // Wraps the message in a red rich-text tag and appends a new line, so the errors build up
        // in the log.
        logText.text += string.Format("{0}: <color=red>{1}</color>\n", name, msg);
    }

    void GameDataServerListener.OnLoadLevelListFailed(string msg)
    {
    }

    void GameDataServerListener.OnLoadLevelList(System.Collections.Generic.List<string> list)
    {
    }

    void GameDataServerListener.OnLoadLevelFailed(int mode, int stage, int level, string msg)
    {
        // A message containing either not-found text marks the level as missing, which ends the
        // walk; any other failure counts as an existing level with a load error.
        loadLevelResult = new LoadLevelResult
        {
            loaded = true,
            exists = !msg.Contains("no such entity") && !msg.Contains("File not found!"),
            msg = msg,
            data = null
        };
    }

    void GameDataServerListener.OnLoadLevel(int mode, int stage, int level, GameLevelData data)
    {
        loadLevelResult = new LoadLevelResult
        {
            loaded = true,
            exists = true,
            msg = string.Empty,
            data = data
        };
    }

    void GameDataServerListener.OnSaveLevelResult(bool success, string msg)
    {
    }

    void OnOkBtn()
    {
        // Only closes once a verification has created a server, and clears that reference when it
        // does.
        if (server != null)
        {
            server = null;
            gameObject.SetActive(false);
        }
    }

    void OnCancelBtn()
    {
    }
}
