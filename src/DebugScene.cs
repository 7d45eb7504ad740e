/*
 * Lists the messages held by LogHistory, one text item per entry, filled once in Start and
 * refilled after the clear button empties the history; escape returns to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugScene : SceneScript
{
    public ListWithPrefabUI logList;

    public override void OnEscapeKey()
    {
        MainScene.Load(this);
    }

    protected override void Start()
    {
        base.Start();
        UpdateView();
    }
       
    private void UpdateView() {
        logList.SetListSize(LogHistory.Instance.Count);
        for (int i = 0; i < LogHistory.Instance.Count; i++) {
            LogHistory.Entry info = LogHistory.Instance[i];
            logList.SetItemAt<Text>(i, text => text.text = info.condition);
        }
    }

    public void OnClearLogsBtn() {
        LogHistory.Instance.Clear();
        UpdateView();
    }
}
