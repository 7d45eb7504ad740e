/*
 * Shows or hides together every active, non-manual UIShowHideControl among its direct children.
 * Start recenters the group and shows them unless manualMode is set. SetVisible acts only on a
 * change, and ShowInstant snaps them in with zero time.
 */
using UnityEngine;

#pragma warning disable 618

public class UIShowHideGroup : MonoBehaviour
{
    public bool manualMode;
    public float showDelay;

    private bool visible;

    void Start()
    {
        transform.localPosition = Vector3.zero;

        if (!manualMode) {
            SetVisible(true);
        }
    }

    void ForeachControls(System.Action<UIShowHideControl> f)
    {
        for (int i = 0; i < transform.childCount; i++) {
            var t = transform.GetChild(i);
            var control = t.GetComponent<UIShowHideControl>();
            if (control != null
                    && control.gameObject.activeInHierarchy == true
                    && control.manualMode == false) {
                f(control);
            }
        }
    }

    public void SetVisible(bool newVisible)
    {
        if (visible == newVisible)
            return ;
        visible = newVisible;
        if (visible == true) {
            ShowUi();
        } else {
            HideUi();
        }
    }

    void HideUi()
    {
        float time = 0.5f;
        ForeachControls(p => p.Hide(time));
    }

    void ShowUi()
    {
        float time = 0.5f;
        ForeachControls(p => p.Show(time, showDelay));
    }

    public void ShowInstant()
    {
        visible = true;
        float time = 0;
        // Zero time makes MoveTo set the position directly, but controls already visible are
        // skipped by Show; showDelay is not applied here.
        ForeachControls(p => p.Show(time));
    }
}
