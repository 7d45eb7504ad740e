/*
 * Connects the editor's dropdowns and buttons to an ILevelEditScene owner, and shows either a
 * loading state or a message in a single LoadingBox. Every listener checks disableEvent, so the
 * Set methods can change a dropdown's value from code without the change being sent back to the
 * owner as if the user had made it. owner is assigned from code and must be set before any UI
 * event fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelEditUI : MonoBehaviour
{
    [NonSerialized]
    public ILevelEditScene owner;

    public Dropdown modeDropdown;
    public Dropdown stageDropdown;
    public Dropdown levelDropdown;
    public Dropdown targetMoveDropdown;
    public Dropdown sizeDropdown;

    public Button saveAnswerBtn;
    public Button loadAnswerBtn;

    public Button savePuzzleBtn;
    public Button loadPuzzleBtn;

    public Button playBtn;

    public Button loadOtherBtn;

    public Button verifyStageBtn;

    public LoadingBox loadingBox;

    /// <summary>
    /// True while values are being set from code; every listener drops its event while it is set.
    /// </summary>
    bool disableEvent;

    void Awake()
    {
        // The box starts hidden; ShowLoading and ShowMessage reopen it later.
        loadingBox.Hide();

        modeDropdown.onValueChanged.AddListener((int v) =>
        {
            if (!disableEvent) { owner.OnModeChanged(v); }
        });

        stageDropdown.onValueChanged.AddListener((int v) =>
        {
            if (!disableEvent) { owner.OnStageChanged(v); }
        });

        levelDropdown.onValueChanged.AddListener((int v) =>
        {
            if (!disableEvent) { owner.OnLevelChanged(v); }
        });

        targetMoveDropdown.onValueChanged.AddListener((int v) =>
        {
            if (!disableEvent) { owner.OnTargetMoveChanged(v); }
        });

        sizeDropdown.onValueChanged.AddListener((int v) =>
        {
            if (!disableEvent) { owner.OnSizeChanged(v); }
        });

        saveAnswerBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickSaveAnswer(); }
        });

        loadAnswerBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickLoadAnswer(); }
        });

        savePuzzleBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickSavePuzzle(); }
        });

        loadPuzzleBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickLoadPuzzle(); }
        });

        playBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickPlayBtn(); }
        });

        loadOtherBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickLoadOtherBtn(); }
        });

        verifyStageBtn.onClick.AddListener(() =>
        {
            if (!disableEvent) { owner.OnClickVerifyStageBtn(); }
        });

        loadingBox.onCloseBtn = OnMessageCloseBtn;
    }

    /// <summary>
    /// Builds count options labelled f(0) to f(count-1) and replaces any existing options;
    /// RefreshShownValue then updates the caption to match the current value.
    /// </summary>
    public static void InitDropdown(Dropdown dropdown, int count, Func<int, string> f)
    {
        List<Dropdown.OptionData> datas = new List<Dropdown.OptionData>();
        datas.Capacity = count;
        for (int i = 0; i < count; i++)
        {
            datas.Add(new Dropdown.OptionData(f(i)));
        }
        dropdown.options = datas;
        dropdown.RefreshShownValue();
    }

    void OnMessageCloseBtn()
    {
        loadingBox.Hide();
    }
    
    /// <summary>
    /// True shows a fixed "Loading.." text, and false hides the box. ShowMessage uses the same box
    /// with a different second argument.
    /// </summary>
    public void ShowLoading(bool v)
    {
        if (v)
        {
            loadingBox.ShowMessage("Loading..", false);
        }
        else
        {
            loadingBox.Hide();
        }
    }

    public void ShowMessage(string msg)
    {
        loadingBox.ShowMessage(msg, true);
    }

    /// <summary>
    /// Stores the previous flag and restores it afterwards instead of clearing it, so a nested call
    /// does not re-enable events while an outer call is still running.
    /// </summary>
    void DisableEvent(Action action)
    {
        bool prevDisableEvent = disableEvent;
        disableEvent = true;
        action();
        disableEvent = prevDisableEvent;
    }

    /// <summary>
    /// Takes the zero-based option index; the onValueChanged this causes is not forwarded to the
    /// owner.
    /// </summary>
    public void SetMode(int v)
    {
        DisableEvent(() =>
        {
            modeDropdown.value = v;
        });
    }

    public void SetStage(int v)
    {
        DisableEvent(() =>
        {
            stageDropdown.value = v;
        });
    }

    public void SetLevel(int v)
    {
        DisableEvent(() =>
        {
            levelDropdown.value = v;
        });
    }

    public void SetTargetMove(int v)
    {
        DisableEvent(() =>
        {
            targetMoveDropdown.value = v;
        });
    }

    public void SetSize(int v)
    {
        DisableEvent(() =>
        {
            sizeDropdown.value = v;
        });
    }
}
