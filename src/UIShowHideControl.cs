/*
 * Slides a UI element between its shown spot and an offscreen spot with iTween. Awake takes the
 * starting local position as the shown spot, shifted by Constants.SetBarHeight when direction is
 * up, and snaps to the hidden spot. Show and Hide act only on a real change of state, raise
 * onShow, and tween with their own ease. A positive lifeTime hides the element again
 * automatically.
 */
using UnityEngine;

#pragma warning disable 618

public class UIShowHideControl : MonoBehaviour
{
    public float showDelay;
    public float hideDelay;
    public float lifeTime = -1f; // -1:unlimited
    public Vector3 direction = Vector3.left;
    public event System.Action<bool> onShow = v => {};

    public bool manualMode;
    public bool debug;

    private Vector3 originalPos;
    private Vector3 hidePos;

    private bool curVisible;
    private RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        originalPos = rect.localPosition;

        if (direction == Vector3.up) {
            originalPos = rect.localPosition + Constants.SetBarHeight();
        }

        if (debug) Debug.LogFormat("<color=yellow>UIShowHideControl({0}).Awake originalPos={1} </color>", name, originalPos);

        // With the default left direction, the hidden spot is 1500 units to the right, so the
        // element moves leftward when shown.
        hidePos = originalPos - direction * 1500;
        curVisible = false;
        HideInstant(false);
    }

    public void HideInstant(bool fireEvent = true)
    {
        curVisible = false;
        iTween.Stop(gameObject);
        rect.localPosition = hidePos;
        CancelInvoke("OnEndOfLife");
        if (fireEvent) onShow(curVisible);
    }

    public void Show(float time = 0.5f, float delay = 0)
    {
        if (curVisible) return;
        curVisible = true;
        onShow(curVisible);
        MoveTo(originalPos, time, showDelay + delay, "easeOutQuad");

        if (lifeTime > 0)
        {
            // Counted from the call, so the auto-hide waits through both delays plus lifeTime.
            Invoke("OnEndOfLife", showDelay + delay + lifeTime);
        }
    }

    public void Hide(float time = 0.5f)
    {
        if (!curVisible) return;
        curVisible = false;
        onShow(curVisible);
        MoveTo(hidePos, time, hideDelay, "easeInQuad");
        CancelInvoke("OnEndOfLife");
    }

    void OnEndOfLife()
    {
        Hide(0.5f);
    }

    void MoveTo(Vector3 localPos, float time, float delay, string easetype)
    {
        if (time > 0)
        {
            // iTween's position is in world space, so the local target is converted through the
            // parent first.
            Vector3 targetPos = rect.parent.TransformPoint(localPos);
            iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", time, "delay", delay, "easetype", easetype));
        }
        else
        {
            rect.localPosition = localPos;
        }
    }
}
