/*
 * Plays one-shot sound effects and owns the background-music controller, through a singleton that
 * is created on first use and kept across scene loads. Whether sound is on comes from two inputs:
 * the saved GameData setting, and the silent-mode state reported by platformAudio, which is
 * checked once a second. UpdateAudioEnabled combines the two and passes the result to both the
 * effect AudioSource and bgmControl. Static helpers such as OnAttack or PlayBgm go through
 * Instance, so callers need no reference, and AddOnClickSound walks a UI hierarchy to hook up
 * toggle clicks.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(AudioSource))]
public class AudioFx : MonoBehaviour {
	/// <summary>
	/// Set on the first access to Instance and cleared in OnDestroy, so a destroyed object is
	/// replaced on the next access unless destroyed is true.
	/// </summary>
	private static AudioFx instance;
	private PlatformSpecificAudio platformAudio;

	public AudioClip attackClip;
	public AudioClip monsterAttackClip;
	public AudioClip gameOverClip;
	public AudioClip moveClip;
	public AudioClip moveFailedClip;
	public AudioClip clickClip;
	public AudioClip getRadioClip;
	public AudioClip countDownClip;
	public AudioClip selectionChangedClip;

	public PfBgmControl bgmControl;

	private float passTime = 0f;
	private bool silentMode = false;

	private AudioSource audioSrc;

	private static bool destroyed = false;

	public static AudioFx Instance {
		get {
			// Outside play mode no instance is created and callers get null; every static helper
			// below checks for that.
			if(Application.isPlaying == false) {
				Debug.LogError("AudioFx.Instance where not playing!");
				return null;
			}

			if (instance == null && !destroyed)
			{
				instance = Util.Instantiate<AudioFx>(LoadData().gameObject, null);
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public static AudioFx LoadData() {
		return Resources.Load<AudioFx> ("AudioFx");
	}

	private void Awake() {
		platformAudio = new PlatformSpecificAudioAndroid ();
	}

	private void OnDestroy() {
		if(ReferenceEquals(instance, this)) {
			instance = null;
		}
	}

	public bool AudioEnabled {
		get {
			return GameData.Instance.AudioEnabled;
		}

		set {
			GameData.Instance.AudioEnabled = value;
			UpdateAudioEnabled ();
		}
	}

	private AudioSource Source {
		get {
			return this.audioSrc ?? InitSource ();
		}
	}

	private AudioSource InitSource () {
		this.audioSrc = this.GetComponent<AudioSource> ();
		return this.audioSrc;
	}

	private void UpdateAudioEnabled() {
		// Sound is on only when the user setting allows it and the device is not in silent mode.
		bool enable = GameData.Instance.AudioEnabled && !silentMode;
		Source.enabled = enable;
		bgmControl.BgmEnabled = enable;
	}

	private void Start() {
		Source.enabled = AudioEnabled;
		bgmControl.BgmEnabled = AudioEnabled;

		// Silent mode is read once before the first combined update, and the coroutine keeps it
		// current after that.
		UpdateSilentMode ();
		UpdateAudioEnabled ();
		StartCoroutine (CheckSilentMode ());
	}

	private System.Collections.IEnumerator CheckSilentMode () {
		// 자동재생 어플은 볼륨조정시 이벤트를 받아오기 힘드므로 주기적으로 체크
		while (true) {
			yield return new WaitForSeconds (1f);
			UpdateSilentMode ();
		}
	}

	private void UpdateSilentMode () {
		// 사용자가 무음모드 설정하였는지 체크
		bool curSilentMode = platformAudio.IsSilentMode ();

		// Only a change leads to an update, so the once-a-second check does not rewrite the
		// enabled flags.
		if(curSilentMode == silentMode) {
			return;
		}

		silentMode = curSilentMode;
		UpdateAudioEnabled ();
	}

	private void PlayClip(AudioClip clip, float vol = 1f) {
		// A disabled source means sound is off, so effects are dropped rather than queued; an
		// unassigned clip is skipped.
		if (Source.enabled && clip) {
			Source.PlayOneShot (clip, vol);
		}
	}

	public void OnToggleValueChanged(bool v) {
		// Only switching a toggle on plays the click.
		if(v) {
			PlayClip(clickClip, 1f);
		}
	}

	public void AddOnClickSound(Canvas parent) {
		if(parent != null) {
			AddOnClickSound (parent.transform);
		}
	}

	public void AddOnClickSound(Transform parent) {
		if(parent == null) {
			return;
		}

		Toggle toggleBtn = parent.GetComponent<Toggle> ();
		// 사운드 On/Off 컨포넌트가 없으면 토글버튼 Click
		if (toggleBtn != null && parent.GetComponent<AudioToggleBtn> () == null) {
			// Removing the listener before adding it keeps a toggle from getting a second listener
			// when the same hierarchy is hooked up again.
			toggleBtn.onValueChanged.RemoveListener (OnToggleValueChanged);
			toggleBtn.onValueChanged.AddListener (OnToggleValueChanged);
		}

		// recursive
		for (int i = 0; i < parent.childCount; ++i) {
			AddOnClickSound (parent.GetChild (i));
		}
	}

	public static void PlayBgm(string bgmPath, float vol = 1f) {
		if(Instance != null) {
			Instance.bgmControl.PlayBgm (bgmPath, vol);
		}
	}

	public static void StopBgm() {
		if(Instance != null) {
			Instance.bgmControl.StopBgm ();
		}
	}

	public static void OnButtonClick() {
		if(Instance != null) {
			Instance.PlayClip(Instance.clickClip, 1f);
		}
	}

	public static void OnAttack() {
		if(Instance != null) {
			Instance.PlayClip(Instance.attackClip, 1f);
		}
	}

	public static void OnMonsterAttack() {
		if(Instance != null) {
			Instance.PlayClip(Instance.monsterAttackClip, 1f);
		}
	}

	public static void OnMove() {
		if(Instance != null) {
			Instance.PlayClip(Instance.moveClip, 1f);
		}
	}

	public static void OnMoveFailed() {
		if(Instance != null) {
			Instance.PlayClip(Instance.moveFailedClip, 1f);
		}
	}

	public static void OnGameOver() {
		if(Instance != null) {
			Instance.PlayClip(Instance.gameOverClip, 1f);
		}
	}

	public static void OnGetRadio() {
		if(Instance != null) {
			Instance.PlayClip(Instance.getRadioClip, 1f);
		}
	}

	public static void OnCountDown() {
		if(Instance != null) {
			Instance.PlayClip(Instance.countDownClip, 1f);
		}
	}

	public static void OnSelectionChanged() {
        if (Instance != null) {
			Instance.PlayClip(Instance.selectionChangedClip, 1f);
		}
	}
}
