// Starts one scene of the game the way the Unity player does: loads the scene named on the command
// line, runs a few seconds of frames, then prints the texts on screen. The log is printed as it comes.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "LevelEdit";
        Host.OnSceneBuilt = Layout;
        Host.LoadScene(scene);
        Host.Run(3f);

        Console.WriteLine("== Scene " + SceneManager.GetActiveScene().name + " ==");
        foreach (var root in Host.Roots) { Print(root, string.Empty); }
        return Host.errors.Count == 0 ? 0 : 1;
    }

    /// <summary>
    /// What a scene file carries beside the scene script: the editor's popups hidden, the carousel's
    /// item spacing, the Debug screen's row (a Text), the ads test screen's panels.
    /// </summary>
    static void Layout(string name, GameObject root)
    {
        if (name == "LevelEdit")
        {
            root.GetComponent<LevelEditScene>().copyFromPopup.gameObject.SetActive(false);
            root.GetComponent<LevelEditScene>().verifyLevelsPopup.gameObject.SetActive(false);
        }
        if (name == "Debug") { root.GetComponent<DebugScene>().logList.itemTemplate.AddComponent<Text>(); }
        if (name == "AdsTest")
        {
            for (var p = AdsTestControl.ProviderType.Admob; p <= AdsTestControl.ProviderType.UnityAds_RewardedVideo; p++)
            {
                var panel = new GameObject(p.ToString());
                panel.transform.SetParent(root.transform, false);
                panel.AddComponent<AdsTestControl>().providerType = p;
                Host.Fill(panel.GetComponent<AdsTestControl>());
            }
        }
        foreach (var list in root.GetComponentsInChildren<CharListUI>(true))
        {
            list.item2.transform.localPosition = list.item1.transform.localPosition + new Vector3(300, 0, 0);
            list.item2.transform.localScale = Vector3.one * 0.6f;
        }
    }

    static void Print(GameObject go, string path)
    {
        if (!go.activeInHierarchy) { return; }
        path = path + "/" + go.name;
        var text = go.GetComponent<Text>();
        if (text != null && text.text.Length > 0) { Console.WriteLine(path + ": " + text.text.Replace("\n", "\n    ")); }
        var dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null) { Console.WriteLine(path + ": [" + dropdown.captionText + "] of " + dropdown.options.Count); }
        for (int i = 0; i < go.transform.childCount; i++) { Print(go.transform.GetChild(i).gameObject, path); }
    }
}
