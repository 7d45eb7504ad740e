using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message popup made in code, found again by its name; it goes by itself after the given seconds.
/// </summary>
public static class LoadingPopup
{
    public static void Show(string name, string msg, float seconds)
    {
        Hide(name);
        Canvas canvas = PopupCanvas();

        GameObject g = new GameObject(name);
        g.transform.SetParent(canvas.transform, false);

        GameObject tg = new GameObject("Text");
        tg.transform.SetParent(g.transform, false);
        Text text = tg.AddComponent<Text>();
        text.alignment = TextAnchor.MiddleCenter;
        text.text = msg;

        Object.Destroy(g, seconds);
    }

    /// <summary>
    /// The current scene's popup canvas, or a new canvas where there is none.
    /// </summary>
    public static Canvas PopupCanvas()
    {
        Canvas canvas = SceneScript.Current ? SceneScript.Current.popupCanvas : null;
        return canvas ? canvas : new GameObject("Canvas").AddComponent<Canvas>();
    }

    public static void Hide(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g)
        {
            Object.Destroy(g);
        }
    }
}
