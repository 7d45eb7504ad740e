/*
 * Produces a decaying wobble value after Fire and passes it to its context every frame. Fire
 * restarts the wobble only when none is running; otherwise it just resets the event timer, so
 * repeated fires keep it going. The coroutine started by the first Fire runs until Stop. Strength
 * eases toward 1 for half of timeoutLength after the last Fire and toward 0 after that. Below
 * 0.001 it ends with a final 0 sent to the context.
 */
using UnityEngine;
using System.Collections;

public class UiHighlightFx
{
    public float timeoutLength = 1;

    private IUiHighlightFxContext context;

    private float aniTime;
    private float eventTime;
    private float powerFactor;
    private float powerFactorVel;

    private bool onAnimation;

    private Coroutine animationCoroutine;

    public UiHighlightFx(IUiHighlightFxContext context)
    {
        this.context = context;
        this.aniTime = 0;
        this.eventTime = 0;
        this.powerFactor = 0;
        this.onAnimation = false;
    }

    public void Fire()
    {
        if (!onAnimation) {
            aniTime = 0;
            powerFactor = 0;
            powerFactorVel = 0;
            onAnimation = true;
        }
        eventTime = 0;

        if (animationCoroutine == null) {
            animationCoroutine = context.StartCoroutine(AnimationLoop());
        }
    }

    void OnEndAnimation()
    {
        aniTime = 0;
        eventTime = 0;
        powerFactor = 0;
        powerFactorVel = 0;
        onAnimation = false;
        context.UpdateAnimation(0);
    }

    public void Stop()
    {
        if (animationCoroutine != null) {
            context.StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }

    IEnumerator AnimationLoop()
    {
        while (true) {
            yield return null;

            if (onAnimation) {
                float deltaTime = Time.deltaTime;
                eventTime += deltaTime;
                aniTime += deltaTime;

                bool started = eventTime < timeoutLength / 2;
                this.powerFactor = Mathf.SmoothDamp(this.powerFactor, started ? 1 : 0, ref this.powerFactorVel, timeoutLength / 10, 100000f, deltaTime);
                if (!started && this.powerFactor < 0.001f) {
                    OnEndAnimation();
                    continue;
                }
                // Sine at two cycles per second scaled by strength, so the value stays within -1
                // to 1.
                float value = Mathf.Sin(Mathf.PI * aniTime * 4f) * this.powerFactor;
                context.UpdateAnimation(value);
            }
        }
    }
}
