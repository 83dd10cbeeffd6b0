/*
 * Shows a pop-up sprite that reacts to capture results. From the second correct capture in a row,
 * it scales in a sprite picked by the streak length, holds it and fades it out. A wrong capture
 * resets the streak and plays a delayed boom sprite instead. Each result stops the running
 * coroutine before starting a new one, so only one animation drives the image at a time, and the
 * image's enabled flag also serves as the end-of-animation signal.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EncouragementUI : MonoBehaviour {
	public Sprite[] sprites;
	public Sprite boom;

	/// <summary>
	/// Reads true before any animation, after Reset or OnFailed, and once a coroutine disables the
	/// image at its end.
	/// </summary>
	public bool IsAnimationEnded { get {
			return !image.enabled;
		} }

	Image image;
	int successCount = 0;

	void Awake() {
		image = GetComponent<Image>();
		image.enabled = false;
	}

	public void Reset() {
		successCount = 0;
		image.enabled = false;
	}

	public void OnCapture(bool correct) {
		if (correct) {
			++successCount;
			if (successCount >= 2 && sprites != null) {
				// A streak of 2 picks sprites[0] and 3 picks sprites[1]; longer streaks stay on
				// the last sprite.
				image.sprite = sprites[Mathf.Min(successCount - 2, sprites.Length - 1)];
				StopAllCoroutines();
				StartCoroutine(Animation());
			}
		} else {
			// The streak is cleared and the image hidden before the boom sprite is set.
			OnFailed(false);
			image.sprite = boom;
			StopAllCoroutines();
			StartCoroutine(BoomAnimation());
		}
	}

	IEnumerator Animation() {
		image.enabled = true;
		image.color = Color.white;
		image.transform.localScale = Vector3.zero;
		yield return AniUtil.Duration(0.2f, (float f) => {
			image.transform.localScale = Vector3.one * AniUtil.Sept(f);
		});
		yield return new WaitForSeconds(1);
		yield return AniUtil.Duration(0.5f, (float f) => {
			image.color = Color.white.WithA(1 - AniUtil.Sept(f));
		});
		image.enabled = false;
	}


	IEnumerator BoomAnimation() {
		// During this wait the image stays hidden, so IsAnimationEnded reads true.
		yield return new WaitForSeconds(0.95f);
		image.enabled = true;
		image.color = Color.white;
		image.transform.localScale = Vector3.zero;
		AudioFx.OnMonsterAttack();
		yield return AniUtil.Duration(0.2f, (float f) => {
			// f*(1-f)*4 is 0 at both ends and 1 at f = 0.5, so the scale goes 1 → 1.5 → 1 as f
			// runs from 0 to 1.
			image.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, f * (1 - f) * 4);
		});
		yield return new WaitForSeconds(1);
		yield return AniUtil.Duration(0.5f, (float f) => {
			image.color = Color.white.WithA(1 - AniUtil.Sept(f));
		});
		image.enabled = false;
	}

	public void OnFailed(bool eatRadio) {
		// With eatRadio true, the streak and the visible sprite are left as they are.
		if(!eatRadio) {
			successCount = 0;
			image.enabled = false;
		}
	}
}
