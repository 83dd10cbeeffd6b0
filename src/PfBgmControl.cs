/*
 * Plays one looping music track and switches tracks with a one-second fade-out. PlayBgm records
 * the request as the next track. If a track is playing, Update fades it out and then StartNextBgm
 * swaps in the next one; otherwise the next track starts at once. Disabling keeps the track name,
 * and enabling restarts that track.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class PfBgmControl : MonoBehaviour {
	private bool bgmEnabled;

	private string currentBgm = string.Empty;
	private float currentBgmVolume = 1f;
	private string nextBgm = string.Empty;
	private float nextBgmVolume = 1f;
	private float baseVolume = 1f;

	private bool onVolumeFadeout = false;
	private float volumeFadeOutTime;
	private float volumeFadeOutTimeLength = 1f;

	private AudioSource audioSrc;

	private AudioSource Source {
		get {
			return this.audioSrc ?? InitSource ();
		}
	}

	private AudioSource InitSource () {
		this.audioSrc = this.GetComponent<AudioSource> ();
		this.audioSrc.loop = true;
		this.audioSrc.enabled = this.bgmEnabled;
		// The volume set on the component becomes the ceiling that every per-track volume is
		// multiplied by.
		this.baseVolume = this.audioSrc.volume;
		return this.audioSrc;
	}

	public bool BgmEnabled {
		get {
			return this.bgmEnabled;
		}

		set {
			if(this.bgmEnabled != value) {
				this.bgmEnabled = value;
				this.Source.enabled = value;

				if(this.bgmEnabled) {
					// 바로 재생시작
					this.nextBgm = this.currentBgm;
					this.nextBgmVolume = this.currentBgmVolume;
					StartNextBgm ();
				}
			}
		}
	}

	public bool HasNextBgm {
		get {
			return !string.IsNullOrEmpty (this.nextBgm);
		}
	}

	public void StopBgm() {
		this.PlayBgm (string.Empty, 1f);
	}

	public void PlayBgm(string bgmPath, float vol = 1f) {
		if(!onVolumeFadeout) {
			// Outside a fade, asking for the current track at the same volume does nothing; during
			// a fade every request changes the next track.
			if (currentBgm == bgmPath && currentBgmVolume == vol) {
				// already playing
				return;
			}
		}

		this.nextBgm = bgmPath;
		this.nextBgmVolume = vol;

		if(!string.IsNullOrEmpty(currentBgm)) {
			if(!onVolumeFadeout) {
				// The timer resets only when a fade starts, so changing the target mid-fade keeps
				// the fade's progress.
				volumeFadeOutTime = 0f;
			}
			onVolumeFadeout = true;
		} else {
			StartNextBgm();
		}
	}

	private void StartNextBgm() {
		onVolumeFadeout = false;

		// The request is committed even while disabled, so enabling later plays it.
		this.currentBgm = this.nextBgm;
		this.currentBgmVolume = this.nextBgmVolume;

		if (!this.bgmEnabled) {
			return;
		}

		this.Source.Stop();
		if(!string.IsNullOrEmpty(currentBgm)) {
			this.Source.clip = Resources.Load<AudioClip>(currentBgm);
			Source.volume = baseVolume * currentBgmVolume;
			Source.pitch = 1f;
			Source.Play();
		}
	}

	private void Update() {
		if(onVolumeFadeout) {
			volumeFadeOutTime += Time.deltaTime;
			float t = Mathf.Clamp01(volumeFadeOutTime / volumeFadeOutTimeLength);
			// For example, with baseVolume 0.8 and track volume 1, half a second in gives t 0.5
			// and smoothStep 0.5, so the volume is 0.4.
			float smoothStep = Mathf.SmoothStep(1f, 0f, t);
			Source.volume = baseVolume * currentBgmVolume * smoothStep;

			if(volumeFadeOutTime >= volumeFadeOutTimeLength) {
				onVolumeFadeout = false;

				Source.Stop();
				StartNextBgm();
			}
		}
	}

	public void SetSpeed(float v) {
		Source.pitch = v;
	}
}
