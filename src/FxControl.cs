/*
 * Drives one pooled particle effect instance. FxManager calls Setup to bind itself and reset the
 * particle system, then StartFx to position the effect and play it. Playing schedules OnFxEnd
 * after the system's duration with Invoke. Pause cancels that timer and resuming re-arms it for
 * the remaining time. OnFxEnd stops the effect and returns it to the manager, while Deactivate
 * stops it without notifying the manager.
 */
using UnityEngine;

public class FxControl : MonoBehaviour {
    [System.NonSerialized]
    public string prefabName;

    [System.NonSerialized]
    public int fxObjectIndex = -1;

    FxManager mgr;
    ParticleSystem ps;

    /// <summary>
    /// playing guards OnFxEnd and Pause, so an ended or deactivated effect is never handed back
    /// twice.
    /// </summary>
    bool playing = false;
    bool paused = false;

    public void Setup(FxManager mgr) {
        this.mgr = mgr;
        this.ps = GetComponent<ParticleSystem>();

        ps.playOnAwake = false;
        ps.Stop();
        ps.Clear();

        playing = false;
        paused = false;
    }

    public void StartFx(Vector3 position, bool paused) {
        transform.position = position;
        transform.localScale = Vector3.one;

        playing = true;
        this.paused = paused;

        if (!paused) {
            ps.Play(withChildren:true);
            // An effect started paused schedules no end timer until Pause(false) arms one.
            Invoke("OnFxEnd", ps.duration);
        }
    }

    public void Pause(bool paused) {
        if (this.paused != paused && playing) {
            this.paused = paused;
            if (paused) {
                ps.Pause(withChildren:true);
                CancelInvoke("OnFxEnd");

            } else {
                ps.Play(withChildren:true);
                // Example: with a duration of 2 s, paused at 0.5 s, the effect resumes with the
                // end scheduled 1.5 s later.
                Invoke("OnFxEnd", ps.duration - ps.time);
            }
        }
    }

    public void Deactivate() {
        ps.Stop();
        ps.Clear();

        if (playing) {
            playing = false;
            CancelInvoke("OnFxEnd");
        }
    }

    void OnFxEnd() {
        // The flag is cleared before the manager is called, because FreeObject calls Deactivate,
        // which would otherwise cancel the invoke again.
        if (playing) {
            playing = false;
            ps.Stop();
            ps.Clear();
            mgr.OnFxEnd(this);
        }
    }
}
