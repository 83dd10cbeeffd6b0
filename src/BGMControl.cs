/*
 * Plays looping background music on the required AudioSource. The first instance to wake becomes
 * the static Instance and clears it again when destroyed. Play swaps in a clip loaded from
 * Resources. BgmEnable(false) starts a smooth fade that Update advances each frame until the
 * source stops, and BgmEnable(true) cancels any fade and restores the volume captured in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGMControl : MonoBehaviour {
    static BGMControl instance;

    bool isFirst = false;
    AudioSource audioSrc;
    float baseVolume;

    /// <summary>
    /// Fade length in seconds.
    /// </summary>
    float volumeFadeOutTimeLength = 1f;
    bool onVolumeFadeout;
    float volumeFadeOutTime;

    public static BGMControl Instance {
        get { return instance; }
    }

    AudioSource Source {
        get {
            return audioSrc ?? (audioSrc = GetComponent<AudioSource>());
        }
    }

    void FadeOutVolume() {
        if (!onVolumeFadeout) {
            // A source that is not playing starts no fade, so the flag can only be set while music
            // is audible.
            if (Source.isPlaying) {
                onVolumeFadeout = true;
                volumeFadeOutTime = 0f;
            }
        }
    }

    void BgmEnable(bool v) {
        if (v) {
            onVolumeFadeout = false;
            // Restores the full volume at once, because a cancelled fade leaves the volume partly
            // lowered.
            Source.volume = baseVolume;
            if (!Source.isPlaying) {
                Source.Play();
            }

        } else {
            FadeOutVolume();
        }
    }

    void Awake() {
        // Only the instance that claimed the static slot clears it in OnDestroy, so a later
        // duplicate cannot wipe the live reference.
        isFirst = instance == null;
        if (isFirst) {
            instance = this;
        }
    }

    void OnDestroy() {
        if (isFirst) {
            instance = null;
        }
    }

    void Start() {
        Source.loop = true;
        // baseVolume is the volume set in the inspector, and the fade scales this value.
        baseVolume = Source.volume;
    }

    void Update() {
        if (onVolumeFadeout) {
            volumeFadeOutTime += Time.deltaTime;

            // Example: 0.5 s into a 1 s fade, t is 0.5, SmoothStep(1, 0, 0.5) gives 0.5, and the
            // volume is half of baseVolume.
            float t = Mathf.Clamp01(volumeFadeOutTime / volumeFadeOutTimeLength);
            float volume = Mathf.SmoothStep(1f, 0f, t);
            Source.volume = baseVolume * volume;

            // The fade ends with Stop, so a later BgmEnable(true) starts the clip from the
            // beginning.
            if (volumeFadeOutTime >= volumeFadeOutTimeLength) {
                onVolumeFadeout = false;
                Source.Stop();
            }
        }
    }

    public void PlayDungeonBgm(int dungeonId) {
        Play(string.Format ("bgm/dungeon{0}", dungeonId));
    }
    
    public void Play(string name) {
        AudioClip audioClip = Resources.Load<AudioClip>(name);
        // If the clip is not found, the current music keeps playing unchanged. Play does not clear
        // onVolumeFadeout, so a fade already running goes on to stop the new clip.
        if (audioClip != null) {
            Source.Stop();
            Source.clip = audioClip;
            Source.loop = true;
            Source.Play();
        }
    }
}
