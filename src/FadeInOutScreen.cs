using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A black screen over the canvas whose alpha runs from one end to the other. Fading in removes it
/// at the end; fading out leaves it covering the screen for the scene change that follows.
/// </summary>
public class FadeInOutScreen : MonoBehaviour
{
    public static void StartFadeIn(Canvas canvas, float seconds, Action done)
    {
        var screen = Create(canvas);
        screen.StartCoroutine(screen.FadeRt(1, 0, seconds, true, done));
    }

    public static void StartFadeOut(Canvas canvas, float seconds, Action done)
    {
        var screen = Create(canvas);
        screen.StartCoroutine(screen.FadeRt(0, 1, seconds, false, done));
    }

    CanvasGroup group;

    static FadeInOutScreen Create(Canvas canvas)
    {
        var go = new GameObject("FadeInOutScreen");
        go.transform.SetParent(canvas.transform, false);
        go.AddComponent<Image>().color = Color.black;
        var screen = go.AddComponent<FadeInOutScreen>();
        screen.group = go.AddComponent<CanvasGroup>();
        return screen;
    }

    IEnumerator FadeRt(float from, float to, float seconds, bool remove, Action done)
    {
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(from, to, t / seconds);
            yield return null;
        }
        group.alpha = to;
        if (remove) { Destroy(gameObject); }
        if (done != null) { done(); }
    }
}
