/*
 * Lets the user pick a mode, stage and level, loads that level through a GameDataServer, and
 * passes the outcome to a callback supplied by the caller. Show stores the callback and the
 * dropdown builders, and any change to the mode or stage rebuilds all three dropdowns through
 * them. OK locks the inputs and starts the load; the server answers through the listener
 * interface, which hides the popup and hands over a Result carrying either the data or, on
 * failure, the message with null data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelPopup : MonoBehaviour, GameDataServerListener
{
    public Dropdown modeDropdown;
    public Dropdown stageDropdown;
    public Dropdown levelDropdown;
    public Button cancelBtn;
    public Button okBtn;

    GameDataServer server;
    Action<Result> action;
    /// <summary>
    /// Null until Show is first called, so UpdateUI does nothing before that.
    /// </summary>
    Action updateUi;

    public struct Result
    {
        public int mode;
        public int stage;
        public int level;
        public string msg;
        public GameLevelData data;
    }

    void Awake()
    {
        cancelBtn.onClick.AddListener(OnCancelBtn);
        okBtn.onClick.AddListener(OnOkBtn);
        modeDropdown.onValueChanged.AddListener((int v) => { UpdateUI(); });
        stageDropdown.onValueChanged.AddListener((int v) => { UpdateUI(); });
    }

    public void Show(
        Action<Dropdown> initMode,
        Action<int, Dropdown> initStage,
        Action<int, int, Dropdown> initLevel, Action<Result> action)
    {
        this.action = action;
        gameObject.SetActive(true);
        EnableUI(true);
        updateUi = () =>
        {
            initMode(modeDropdown);
            // The stage and level builders read the dropdown values that were just rebuilt and add
            // one to turn them into IDs.
            initStage(modeDropdown.value + 1, stageDropdown);
            initLevel(modeDropdown.value + 1, stageDropdown.value + 1, levelDropdown);
        };
        UpdateUI();
    }

    void UpdateUI()
    {
        if (updateUi != null)
        {
            updateUi();
        }
    }

    void EnableUI(bool v)
    {
        modeDropdown.interactable = v;
        stageDropdown.interactable = v;
        levelDropdown.interactable = v;
        cancelBtn.interactable = v;
        okBtn.interactable = v;
    }

    void OnCancelBtn()
    {
        // Cancel is only clickable before OK, and it drops the callback so the caller receives
        // nothing.
        action = null;
        gameObject.SetActive(false);
    }

    void OnOkBtn()
    {
        EnableUI(false);

        // Created on the first OK and reused afterwards; the popup serves as both constructor
        // arguments.
        if (server == null)
        {
            server = new GameDataServer(this, this);
        }
        
        server.LoadLevel(
            modeDropdown.value + 1,
            stageDropdown.value + 1,
            levelDropdown.value + 1);
    }

    void OnLoadLevel(Result result)
    {
        gameObject.SetActive(false);
        // Null after a cancel, in which case the result is discarded.
        if (action != null)
        {
            action(result);
        }
    }




    /// <summary>
    /// The level-list and save callbacks have empty bodies.
    /// </summary>
    void GameDataServerListener.OnLoadLevelListFailed(string msg) { }

    void GameDataServerListener.OnLoadLevelList(System.Collections.Generic.List<string> list) { }

    void GameDataServerListener.OnLoadLevelFailed(int mode, int stage, int level, string msg)
    {
        // Null data is how the caller recognises a failure.
        OnLoadLevel(new Result
        {
            mode = mode,
            stage = stage,
            level = level,
            msg = msg,
            data = null,
        });
    }

    void GameDataServerListener.OnLoadLevel(int mode, int stage, int level, GameLevelData data)
    {
        OnLoadLevel(new Result
        {
            mode = mode,
            stage = stage,
            level = level,
            msg = string.Empty,
            data = data,
        });
    }

    void GameDataServerListener.OnSaveLevelResult(bool success, string msg) { }
}
