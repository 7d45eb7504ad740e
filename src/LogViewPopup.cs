using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The kept log on a popup made in code: one text with a line per entry, and a close button.
/// </summary>
public static class LogViewPopup
{
    public static void Show(Canvas canvas)
    {
        GameObject g = new GameObject("LogViewPopup");
        g.transform.SetParent(canvas.transform, false);

        StringBuilder lines = new StringBuilder();
        for (int i = 0; i < LogHistory.Instance.Count; i++)
        {
            lines.AppendLine(LogHistory.Instance[i].condition);
        }
        Text text = new GameObject("Text").AddComponent<Text>();
        text.transform.SetParent(g.transform, false);
        text.alignment = TextAnchor.UpperLeft;
        text.text = lines.ToString();

        Button closeBtn = new GameObject("CloseBtn").AddComponent<Button>();
        closeBtn.transform.SetParent(g.transform, false);
        closeBtn.onClick.AddListener(() => Object.Destroy(g));
    }
}
