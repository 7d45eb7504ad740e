/*
 * Keeps at most one wait overlay in view: Show does nothing while one exists, else builds a
 * half-transparent black panel sized to the canvas with centered text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen "..." made in code that covers the popup canvas while the store answers.
/// </summary>
public static class WaitPopup
{
    static GameObject view;

    public static void Show()
    {
        if (view) return;
        Canvas canvas = LoadingPopup.PopupCanvas();

        view = new GameObject("WaitPopup");
        view.transform.SetParent(canvas.transform, false);
        ((RectTransform)view.transform).sizeDelta = ((RectTransform)canvas.transform).rect.size;
        view.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);

        GameObject tg = new GameObject("Text");
        tg.transform.SetParent(view.transform, false);
        Text text = tg.AddComponent<Text>();
        text.alignment = TextAnchor.MiddleCenter;
        text.text = "...";
    }

    public static void Hide()
    {
        if (view)
        {
            Object.Destroy(view);
        }
        // Cleared even if a scene change already destroyed the object, so the next Show builds
        // again.
        view = null;
    }
}
