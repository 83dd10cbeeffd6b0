// Stand-in for the iTween animation library (class iTween: MoveTo(GameObject, Hashtable), Hash, Stop,
// EaseType). MoveTo adds an iTween component to the object that, once the delay has passed, moves it
// from where it then is to "position" over "time" seconds (Time.deltaTime) with the ease named by
// "easetype" (default easeOutExpo), in world space. A new MoveTo on the object
// replaces a running one; Stop ends them all.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType {
        easeInQuad,
        easeOutQuad,
        easeOutExpo,
        linear
    }

    private Vector3 targetPosition;
    private float time;
    private float delay;
    private EaseType easeType;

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

        // Like iTween's conflict check, a newer move replaces an older one on the same object.
        Stop(target);

        var tween = target.AddComponent<iTween>();
        tween.targetPosition = position;
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.easeType = args.Contains("easetype") ? ParseEase(args["easetype"]) : EaseType.easeOutExpo;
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
            startPosition = transform.position;
            // The part of this frame that is past the delay already counts.
            elapsed = -delay;
        } else {
            elapsed += Time.deltaTime;
        }

        float t = time > 0 ? Math.Clamp(elapsed / time, 0f, 1f) : 1f;
        float e = t >= 1f ? 1f : Ease(easeType, t);
        Vector3 p = startPosition + (targetPosition - startPosition) * e;
        transform.position = p;
        if (t >= 1f) {
            stopped = true;
            Destroy(this);
        }
    }

    // Penner's easing equations on a 0..1 progress, giving 0..1.
    private static float Ease(EaseType type, float t) {
        switch (type) {
        case EaseType.easeInQuad: return t * t;
        case EaseType.easeOutQuad: return -t * (t - 2);
        case EaseType.easeOutExpo: return 1 - MathF.Pow(2, -10 * t);
        default:
            return t;
        }
    }
}
