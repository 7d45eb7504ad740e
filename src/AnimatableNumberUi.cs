/*
 * Animates a displayed number and flashes a highlight when it changes. SetValue hands the value to
 * a NumberAnimation, which the owner must advance by calling Update every frame. The animation
 * reports back through OnValueChanged, which stores the double and rounded int values and raises
 * the matching callbacks. After the first update, any callback that ran triggers UiHighlightFx,
 * whose coroutines run on the MonoBehaviour given to the constructor and whose per-frame factor
 * goes to onUpdateAnimation.
 */
using UnityEngine;
using System.Collections;

public interface IUiHighlightFxContext
{
    Coroutine StartCoroutine(IEnumerator n);
    void StopCoroutine(Coroutine c);

    void UpdateAnimation(float factor);
}

public class AnimatableNumberUi : IUiHighlightFxContext, NumberAnimationContext
{
    public System.Action<float> onUpdateAnimation;
    public System.Action<double> onDoubleValueChanged;
    public System.Action<int> onIntValueChanged;

    private MonoBehaviour mb;   // IUiHighlightFxContext용

    private NumberAnimation numberAnimation;
    private UiHighlightFx highlightFx;

    private int intValue;
    private double doubleValue;

    public AnimatableNumberUi(MonoBehaviour mb)
    {
        this.mb = mb;

        highlightFx = new UiHighlightFx(this);
        numberAnimation = new NumberAnimation(this);
    }

    public void Update(float deltaTime)
    {
        numberAnimation.Update(deltaTime);
    }

    public void SetValue(double v)
    {
        numberAnimation.SetValue(v);
    }

    private void Fire()
    {
        if (highlightFx != null) {
            highlightFx.Fire();
        }
    }

    #region IUiHighlightFxContext
    Coroutine IUiHighlightFxContext.StartCoroutine(System.Collections.IEnumerator p)
    {
        return mb.StartCoroutine(p);
    }
    void IUiHighlightFxContext.StopCoroutine(UnityEngine.Coroutine p)
    {
        mb.StopCoroutine(p);
    }
    void IUiHighlightFxContext.UpdateAnimation(float factor)
    {
        if (onUpdateAnimation != null) onUpdateAnimation(factor);
    }
    #endregion

    #region NumberAnimationContext
    void NumberAnimationContext.OnValueChanged(double v, bool firstUpdate)
    {
        bool notified = false;
        // Nothing fires unless the value changed, except on the first update (even for 0).
        if (doubleValue != v || firstUpdate) {
            doubleValue = v;
            if (onDoubleValueChanged != null) {
                onDoubleValueChanged(doubleValue);
                notified = true;
            }

            // Adds 0.01 before truncating so a value just below a whole number still counts as it:
            // 4.995 becomes 5.005 and gives 5.
            int n = (int)(v + 0.01);
            if (this.intValue != n || firstUpdate) {
                this.intValue = n;
                if (this.onIntValueChanged != null) {
                    this.onIntValueChanged(this.intValue);
                    notified = true;
                }
            }
        }

        // The first update sets the starting values without a highlight; later ones highlight only
        // if a callback actually ran.
        if (!firstUpdate && notified) {
            Fire();
        }
    }
    #endregion
}
