// Stand-in for the iTween animation library (class iTween: MoveTo(GameObject, Hashtable), Hash, Stop,
// EaseType). MoveTo adds an iTween component to the object that, once the delay has passed, moves it
// from where it then is to "position" over "time" seconds (Time.deltaTime) with the ease named by
// "easetype" (default easeOutExpo), in world space unless "islocal" is true. A new MoveTo on the object
// replaces a running one; Stop ends them all.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        punch
    }

    private Vector3 targetPosition;
    private float time;
    private float delay;
    private EaseType easeType;
    private bool isLocal;

    private bool started;
    private bool stopped;
    private float elapsed;
    private Vector3 startPosition;

    public static Hashtable Hash(params object[] args) {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2) {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        Vector3 position;
        object pos = args["position"];
        if (pos is Transform) {
            position = ((Transform)pos).position;
        } else if (pos is Vector3) {
            position = (Vector3)pos;
        } else {
            Debug.LogError("iTween.MoveTo needs a position");
            return;
        }
        bool local = args.Contains("islocal") && (bool)args["islocal"];

        // Like iTween's conflict check, a newer move replaces an older one on the same object.
        Stop(target);

        var tween = target.AddComponent<iTween>();
        tween.targetPosition = position;
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.easeType = args.Contains("easetype") ? ParseEase(args["easetype"]) : EaseType.easeOutExpo;
        tween.isLocal = local;
    }

    public static void Stop(GameObject target) {
        foreach (var tween in target.GetComponents<iTween>()) {
            tween.stopped = true;
            Destroy(tween);
        }
    }

    private static EaseType ParseEase(object value) {
        if (value is EaseType) {
            return (EaseType)value;
        }
        EaseType ease;
        if (value is string && Enum.TryParse((string)value, true, out ease)) {
            return ease;
        }
        return EaseType.linear;
    }

    void Update() {
        if (stopped) {
            return;
        }
        if (!started) {
            delay -= Time.deltaTime;
            if (delay > 0) {
                return;
            }
            started = true;
            startPosition = isLocal ? transform.localPosition : transform.position;
            // The part of this frame that is past the delay already counts.
            elapsed = -delay;
        } else {
            elapsed += Time.deltaTime;
        }

        float t = time > 0 ? Math.Clamp(elapsed / time, 0f, 1f) : 1f;
        float e = t >= 1f ? 1f : Ease(easeType, t);
        Vector3 p = startPosition + (targetPosition - startPosition) * e;
        if (isLocal) {
            transform.localPosition = p;
        } else {
            transform.position = p;
        }
        if (t >= 1f) {
            stopped = true;
            Destroy(this);
        }
    }

    // Penner's easing equations on a 0..1 progress, giving 0..1 (back, elastic, spring and punch
    // overshoot).
    private static float Ease(EaseType type, float t) {
        const float PI = MathF.PI;
        switch (type) {
        case EaseType.easeInQuad: return t * t;
        case EaseType.easeOutQuad: return -t * (t - 2);
        case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
        case EaseType.easeInCubic: return t * t * t;
        case EaseType.easeOutCubic: { float u = t - 1; return u * u * u + 1; }
        case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1);
        case EaseType.easeInQuart: return t * t * t * t;
        case EaseType.easeOutQuart: { float u = t - 1; return 1 - u * u * u * u; }
        case EaseType.easeInOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; float u = t - 1; return 1 - 8 * u * u * u * u; }
        case EaseType.easeInQuint: return t * t * t * t * t;
        case EaseType.easeOutQuint: { float u = t - 1; return 1 + u * u * u * u * u; }
        case EaseType.easeInOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; float u = t - 1; return 1 + 16 * u * u * u * u * u; }
        case EaseType.easeInSine: return 1 - MathF.Cos(t * PI / 2);
        case EaseType.easeOutSine: return MathF.Sin(t * PI / 2);
        case EaseType.easeInOutSine: return -0.5f * (MathF.Cos(PI * t) - 1);
        case EaseType.easeInExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
        case EaseType.easeOutExpo: return 1 - MathF.Pow(2, -10 * t);
        case EaseType.easeInOutExpo:
            if (t <= 0) return 0;
            return t < 0.5f ? 0.5f * MathF.Pow(2, 10 * (2 * t - 1)) : 0.5f * (2 - MathF.Pow(2, -10 * (2 * t - 1)));
        case EaseType.easeInCirc: return 1 - MathF.Sqrt(1 - t * t);
        case EaseType.easeOutCirc: { float u = t - 1; return MathF.Sqrt(1 - u * u); }
        case EaseType.easeInOutCirc: {
            float u = 2 * t;
            if (u < 1) return -0.5f * (MathF.Sqrt(1 - u * u) - 1);
            u -= 2;
            return 0.5f * (MathF.Sqrt(1 - u * u) + 1);
        }
        case EaseType.spring:
            return (MathF.Sin(t * PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
        case EaseType.easeInBounce: return 1 - Bounce(1 - t);
        case EaseType.easeOutBounce: return Bounce(t);
        case EaseType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
        case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1) * t - s); }
        case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
        case EaseType.easeInOutBack: {
            const float s = 1.70158f * 1.525f;
            float u = 2 * t;
            if (u < 1) return 0.5f * (u * u * ((s + 1) * u - s));
            u -= 2;
            return 0.5f * (u * u * ((s + 1) * u + s) + 2);
        }
        case EaseType.easeInElastic: {
            if (t <= 0) return 0;
            const float p = 0.3f;
            float u = t - 1;
            return -(MathF.Pow(2, 10 * u) * MathF.Sin((u - p / 4) * (2 * PI) / p));
        }
        case EaseType.easeOutElastic: {
            if (t <= 0) return 0;
            const float p = 0.3f;
            return MathF.Pow(2, -10 * t) * MathF.Sin((t - p / 4) * (2 * PI) / p) + 1;
        }
        case EaseType.easeInOutElastic: {
            if (t <= 0) return 0;
            const float p = 0.3f * 1.5f;
            float u = 2 * t - 1;
            if (u < 0) return -0.5f * (MathF.Pow(2, 10 * u) * MathF.Sin((u - p / 4) * (2 * PI) / p));
            return MathF.Pow(2, -10 * u) * MathF.Sin((u - p / 4) * (2 * PI) / p) * 0.5f + 1;
        }
        case EaseType.punch:
            return t <= 0 ? 0 : MathF.Pow(2, -10 * t) * MathF.Sin(t * 2 * PI / 0.3f);
        default:
            return t;
        }
    }

    private static float Bounce(float t) {
        if (t < 1 / 2.75f) {
            return 7.5625f * t * t;
        } else if (t < 2 / 2.75f) {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        } else if (t < 2.5f / 2.75f) {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
