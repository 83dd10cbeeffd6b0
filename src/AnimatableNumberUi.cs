/*
 * Animates a displayed number toward each new value and pulses a highlight whenever the shown
 * value changes. The owner calls SetValue with targets and Update every frame. NumberAnimation
 * eases its current value toward the target and reports each step through OnValueChanged, which
 * raises the double and int callbacks and fires UiHighlightFx. UiHighlightFx runs a coroutine on
 * the owning MonoBehaviour that feeds an oscillating, fading factor to onUpdateAnimation. The
 * first SetValue jumps straight to its value without animating or pulsing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimatableNumberUi : NumberAnimationContext, IUiHighlightFxContext {

    /// <summary>
    /// Host MonoBehaviour; the highlight coroutine is started and stopped on it.
    /// </summary>
    MonoBehaviour mb;
    NumberAnimation numberAnimation;
    UiHighlightFx highlightFx;

    /// <summary>
    /// Last values handed to the callbacks, kept so unchanged values raise no callback.
    /// </summary>
    int intValue;
    double doubleValue;

    public Action<float> onUpdateAnimation;
    public Action<double> onDoubleValueChanged;
    public Action<int> onIntValueChanged;

    public AnimatableNumberUi(MonoBehaviour mb) {
        this.mb = mb;
        this.highlightFx = new UiHighlightFx(this);
        this.numberAnimation = new NumberAnimation(this);
    }

    Coroutine IUiHighlightFxContext.StartCoroutine(IEnumerator p) {
        return mb.StartCoroutine(p);
    }

    void IUiHighlightFxContext.StopCoroutine(Coroutine p) {
        mb.StopCoroutine(p);
    }

    void IUiHighlightFxContext.UpdateAnimation(float factor) {
        if (onUpdateAnimation != null) {
            onUpdateAnimation(factor);
        }
    }

    /// <summary>
    /// firstUpdate forces the callbacks even if the value did not change and suppresses the
    /// highlight pulse.
    /// </summary>
    void NumberAnimationContext.OnValueChanged(double v, bool firstUpdate) {
        // dirty is set only when a callback actually ran, so with no listeners attached no
        // highlight fires.
        bool dirty = false;
        if (doubleValue != v || firstUpdate) {
            doubleValue = v;
            if (onDoubleValueChanged != null) {
                onDoubleValueChanged(doubleValue);
                dirty = true;
            }

            // Adding 0.01 lets an eased value just below a whole number read as that number: 4.995
            // becomes 5.005 and truncates to 5, not 4.
            int newIntValue = (int)(v + 0.01);
            if (intValue != newIntValue || firstUpdate) {
                intValue = newIntValue;
                if (onIntValueChanged != null) {
                    onIntValueChanged(intValue);
                    dirty = true;
                }
            }
        }
        // The first update only sets the initial display, so it never pulses.
        if (!firstUpdate && dirty) {
            Fire();
        }
    }

    // MonoBehaviour methods

    public void Update(float deltaTime) {
        numberAnimation.Update(deltaTime);
    }

    // public
    public void SetValue(double v) {
        // This only sets the target. The callbacks run later from Update, except on the very first
        // call, which reports at once.
        numberAnimation.SetValue(v);
    }

    void Fire() {
        if (highlightFx != null) {
            highlightFx.Fire();
        }
    }

}

public class NumberAnimation {
    NumberAnimationContext context;

    // number animation parameters
    double currentValue;
    double targetValue;
    double speed;
    /// <summary>
    /// targetSpeed is the speed that would cover the remaining distance in 0.5 s; speed ramps
    /// toward it.
    /// </summary>
    double targetSpeed;

    /// <summary>
    /// Counts SetValue calls; only the first is handled differently.
    /// </summary>
    int changeCount;

    public NumberAnimation(NumberAnimationContext context) {
        this.context = context;
        this.changeCount = 0;
    }

    // public
    public void SetValue(double v) {
        ++changeCount;
        targetValue = v;
        if (changeCount == 1) {
            // 첫번째 값은 강제로 새 값으로 갱신한다.
            StopAnimation();
            FireValueChanged(true);
        } else {
            // Example: retargeting from 100 to 600 gives targetSpeed = 500 / 0.5 = 1000 units per
            // second. speed is not reset here, so a retarget mid-animation keeps its current speed
            // and ramps toward the new one.
            targetSpeed = Math.Abs((targetValue - currentValue)) / 0.5;
        }
    }

    // private
    void StopAnimation() {
        speed = targetSpeed = 0;
        currentValue = targetValue;
    }
    
    public void Update(float deltaTime) {
        var oldCurrentValue = currentValue;
        
        var diff = Math.Abs(targetValue - currentValue);
        // Close enough: snap exactly to the target and zero both speeds, so the next retarget
        // starts from rest.
        if (diff < 0.0001f) {
            StopAnimation();
        } else {
            // Acceleration is max(targetSpeed, 1000) per second, never less than targetSpeed, so
            // speed reaches targetSpeed within a second. Example: targetSpeed 1000 and deltaTime
            // 0.02 raise speed by 20 per frame.
            speed = MoveTowards(speed, targetSpeed, deltaTime * Math.Max(targetSpeed, 1000));
            // MoveTowards clamps at the target, so the value never overshoots.
            currentValue = MoveTowards(currentValue, targetValue, speed * deltaTime);
        }
        
        // Callbacks fire only on frames where the value moved, including the final snap done by
        // StopAnimation.
        if (currentValue != oldCurrentValue) {
            FireValueChanged(false);
        }
    }

    /// <summary>
    /// Steps cur toward target by delta without passing it; delta is expected to be non-negative.
    /// </summary>
    static double MoveTowards(double cur, double target, double delta) {
        if (cur < target) {
            return Math.Min(cur + delta, target);
        }
        return Math.Max(cur - delta, target);
    }

    void FireValueChanged(bool firstUpdate) {
        context.OnValueChanged(currentValue, firstUpdate);
    }

}

public class UiHighlightFx {
    IUiHighlightFxContext context;

    float aniTime;
    float eventTime;
    float powerFactor;
    float powerFactorVel;

    /// <summary>
    /// Length of one pulse: the strength rises for the first half after the last Fire, then decays.
    /// </summary>
    public float timeoutLength = 1.0f;

    bool onAnimation;
    Coroutine animationCoroutine = null;

    public UiHighlightFx(IUiHighlightFxContext context) {
        this.context = context;

        this.aniTime = 0;
        this.eventTime = 0;
        this.powerFactor = 0;
        this.onAnimation = false;
    }

    // public
    public void Fire() {
        // A Fire during a running pulse keeps aniTime and the current strength and only resets
        // eventTime, so the pulse is extended without restarting its wave.
        if (!onAnimation) {
            aniTime = 0.0f;
            powerFactor = 0.0f;
            powerFactorVel = 0.0f;
            onAnimation = true;
        }
        eventTime = 0.0f;

        // The coroutine is started once and keeps looping, idling while onAnimation is false,
        // until Stop is called.
        if (animationCoroutine == null) {
            animationCoroutine = context.StartCoroutine(AnimationLoop());
        }
    }

    void OnEndAnimation() {
        aniTime = 0;
        eventTime = 0;
        powerFactor = 0;
        powerFactorVel = 0;
        onAnimation = false;
        // A final 0 lets the listener return to its resting look.
        context.UpdateAnimation(0);
    }

    public void Stop() {
        if (animationCoroutine != null) {
            context.StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }

    IEnumerator AnimationLoop() {
        for (;;) {
            // Yielding first means the first step runs on the frame after Fire.
            yield return null;
            if (!onAnimation) {
                continue;
            }

            float deltaTime = Time.deltaTime;
            eventTime += deltaTime;
            aniTime += deltaTime;

            // With the default timeoutLength of 1, the target strength is 1 for 0.5 s after the
            // last Fire, then 0.
            bool upTime = eventTime < timeoutLength / 2;
            float powerFactorTarget;
            if (upTime) {
                powerFactorTarget = 1;
            } else {
                powerFactorTarget = 0;
            }

            // Smoothing time is timeoutLength / 10 (0.1 s by default); the max speed of 100000
            // leaves the damping unlimited in practice.
            powerFactor = Mathf.SmoothDamp(powerFactor, powerFactorTarget, ref powerFactorVel, timeoutLength / 10, 100000, deltaTime);
            if (!upTime && powerFactor < 0.001f) {
                OnEndAnimation();
            } else {
                // sin(4πt) oscillates at 2 Hz, scaled by the strength envelope, so the factor
                // stays between -1 and 1.
                var factor = Mathf.Sin(Mathf.PI * aniTime * 4) * powerFactor;
                context.UpdateAnimation(factor);
            }
        }
    }
    
}
