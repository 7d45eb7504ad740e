/*
 * Mirrors a sibling Toggle's value on its checkmark graphic through a CanvasGroup alpha of 1 or 0,
 * adding the CanvasGroup at the first change if the graphic has none.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleControl : MonoBehaviour
{
    private Graphic onGraphic;

    void Awake()
    {
        var toggle = GetComponent<Toggle>();

        this.onGraphic = toggle.graphic;

        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(bool v)
    {
        if (onGraphic == null) return;

        var cg = onGraphic.GetComponent<CanvasGroup>();
        if (cg == null) {
            cg = onGraphic.gameObject.AddComponent<CanvasGroup>();
        }
        cg.alpha = v ? 1 : 0;
    }
}
