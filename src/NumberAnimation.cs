/*
 * Eases a displayed number toward the latest value and reports each change to its context. The
 * first SetValue jumps straight there as the first update. Later calls aim to close the gap in
 * about half a second. Each frame, Update pushes speed toward that target speed, moves the value,
 * and snaps once within about 0.0001.
 */
using System;
using UnityEngine;

public interface NumberAnimationContext
{
    void OnValueChanged(double v, bool firstUpdate);
}

public class NumberAnimation
{
    const double kTargetTime = 0.5;
    const double kMinimumDifference = 0.0001f;
    const double kMinimumSpeed = 1000;

    NumberAnimationContext context;

    double currentValue; // 현재 표시 되는 값
    double targetValue; // 궁극적인 값
    double speed; // 속도
    double targetSpeed;
    int changeTime;

    public NumberAnimation(NumberAnimationContext context)
    {
        this.context = context;
        this.changeTime = 0;
    }

    public void SetValue(double v)
    {
        changeTime++;
        targetValue = v;

        if (changeTime == 1) {
            StopAnimation();
            FireValueChanged(true);
        }
        else {
            // Target speed covers the current gap in kTargetTime: moving from 0 to 100 gives 200
            // units per second.
            targetSpeed = Math.Abs(targetValue - currentValue) / kTargetTime;
        }
    }

    private void StopAnimation()
    {
        targetSpeed = 0;
        speed = 0;
        currentValue = targetValue;
    }

    public void Update(float deltaTime)
    {
        double oldCurrentValue = this.currentValue;
        double d = Math.Abs(this.targetValue - this.currentValue);
        if (d < kMinimumDifference) {
            StopAnimation();            
        }
        else {
            // Speed changes by up to Max(targetSpeed, 1000) per second, e.g. 16 in a 0.016 s frame
            // toward a target speed of 200.
            speed = MoveTowards(speed, targetSpeed, deltaTime * Math.Max(targetSpeed, kMinimumSpeed));
            currentValue = MoveTowards(currentValue, targetValue, speed * deltaTime);
        }

        if (currentValue != oldCurrentValue) {
            FireValueChanged(false);
        }
    }

    private static double MoveTowards(double cur, double target, double delta)
    {
        if (cur < target) {
            return Math.Min(cur + delta, target);
        }
        else {
            return Math.Max(cur - delta, target);
        }
    }

    private void FireValueChanged(bool firstUpdate)
    {
        context.OnValueChanged(currentValue, firstUpdate);
    }
}
