/*
 * Shows a text label over a world position that drifts upward and fades out. CreateFx projects the
 * point to screen pixels, rescales them to the given UI root and places a new object there.
 * StartFx adds a child Text 100 units higher and schedules the object's destruction after timelen.
 * Update then moves and fades the text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFx : MonoBehaviour
{
    float timelen = 0.5f;

    CanvasGroup spritesCg;
    float time;
    Vector3 pos1;
    Vector3 pos2;

    public static void CreateFx(RectTransform uiFxRoot, Vector3 pos, string txt, Color color)
    {
        Vector2 areaSize = Camera.main.pixelRect.size;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
        // Scales camera pixels to the root's units, e.g. x 800 on a 1920-pixel camera becomes 400
        // in a 960-wide root; as localPosition this lines up only when the root's pivot is at its
        // lower-left.
        screenPos.x *= uiFxRoot.rect.width / areaSize.x;
        screenPos.y *= uiFxRoot.rect.height / areaSize.y;

        GameObject g = new GameObject();
        RectTransform rt = g.AddComponent<RectTransform>();
        rt.SetParent(uiFxRoot);
        rt.localPosition = screenPos;
        rt.localScale = Vector3.one;
        rt.localRotation = Quaternion.identity;
        rt.sizeDelta = Vector2.one * 100f;

        g.name = "TextFx";

        TextFx script = g.AddComponent<TextFx>();
        script.StartFx(pos, txt, color);
    }

    void StartFx(Vector3 pos, string txt, Color color)
    {
        gameObject.layer = LayerMask.NameToLayer("UI");

        Text num = CreateNumber(transform);
        num.transform.localPosition = Vector3.up * 100f;
        num.color = color;
        num.text = txt;

        // Destruction after timelen coincides with the end of the fade, since t reaches 1 exactly
        // when time equals timelen.
        GameObject.Destroy(gameObject, timelen);

        pos1 = num.transform.localPosition;
        pos2 = pos1 + Vector3.up * 50f;
        spritesCg = num.gameObject.AddComponent<CanvasGroup>();
        spritesCg.blocksRaycasts = false;
        spritesCg.interactable = false;
        UpdateMotion();
    }

    Text CreateNumber(Transform parent)
    {
        GameObject ng = new GameObject();
        ng.name = "Text";
        ng.layer = gameObject.layer;
        RectTransform rt = ng.AddComponent<RectTransform>();
        rt.SetParent(parent);
        rt.localScale = Vector3.one;
        rt.localPosition = Vector3.zero;
        rt.sizeDelta = Vector2.one * 30f;

        Text text = ng.AddComponent<Text>();
        text.font = GameResources.Instance.numberFont;
        text.fontSize = 48;
        text.alignment = TextAnchor.MiddleCenter;
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        text.verticalOverflow = VerticalWrapMode.Overflow;

        var shadow = ng.AddComponent<Shadow>();
        shadow.effectDistance = new Vector2(2, -2);

        return text;
    }

    private void Update()
    {
        UpdateMotion();
    }

    void UpdateMotion()
    {
        if (spritesCg == null) return;

        time += Time.deltaTime;
        float rel = time / timelen;
        // Squaring makes rise and fade start slowly and speed up: halfway through, t is 0.25, so
        // the text has risen 12.5 units and alpha is 0.75.
        float t = Mathf.Clamp01(rel * rel);

        spritesCg.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
        spritesCg.alpha = 1 - t;
    }
}
