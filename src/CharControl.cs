/*
 * Plays short animations on a character's sprite, driven entirely by an external caller that
 * passes a time step to UpdateView. The effects are a jump (a vertical arc or a
 * squash-and-stretch), a timed sprite swap, a fading overlay effect, and a constant-speed move of
 * this object toward a target. Methods such as Jump, ShowSprite, ShowFx and MoveTo only fill the
 * private animation structs, and UpdateView advances each active one independently. Awake records
 * the sprite's starting position, scale and image, and resets restore these values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharControl : MonoBehaviour {
	private Vector3 spriteOriginPos;
	private Vector3 spriteOriginScale;
	private struct JumpAni
	{
		public float timeLength;
		public float delay;
		public float time;
		public float height;
		public bool onAnimation;
		public bool jumpMode;
		public bool loop;
	}

	private struct MoveAni
	{
		public Vector3 targetPos;
		public float speed;
		public bool onAnimation;
	}

	private struct ShowSpriteAni
	{
		public int spriteIndex;
		public float time;
		public float timeLength;
		public bool onAnimation;
	}

	private struct ShowFxAni
	{
		public float time;
		public float timeLength;
		public bool onAnimation;
	}

	public SpriteRenderer spriteRenderer;
	public SpriteRenderer shadowRenderer;
	public SpriteRenderer fxRenderer;
	public Transform rotationCenter;

	public int stage;
	[System.NonSerialized]
	public Sprite[] sprites;
	private Sprite originSprite;

	private JumpAni jumpAni;
	private ShowSpriteAni showSpriteAni;
	private ShowFxAni showFxAni;
	private MoveAni moveAni;

	/// <summary>
	/// Captures the rest state before any animation changes it, so later resets have a baseline.
	/// </summary>
	void Awake()
	{
		spriteOriginPos = spriteRenderer.transform.localPosition;
		spriteOriginScale = spriteRenderer.transform.localScale;
		originSprite = spriteRenderer.sprite;

		if (fxRenderer)
			fxRenderer.enabled = false;
	}

	public bool IsVisible
	{
		get
		{
			return spriteRenderer.enabled;
		}
	}

	/// <summary>
	/// Either value cancels the jump and move animations but leaves the sprite's current offset and
	/// scale as they are. Sprite-swap and effect animations keep running.
	/// </summary>
	public void SetVisible(bool v)
	{
		spriteRenderer.enabled = v;

		if (shadowRenderer)
			shadowRenderer.enabled = v;

		jumpAni.onAnimation = false;

		moveAni.onAnimation = false;
	}

	public void SetImage(Sprite s)
	{
		spriteRenderer.sprite = s;
	}

	public bool IsJumping
	{
		get
		{
			return jumpAni.onAnimation;
		}
	}

	/// <summary>
	/// The delay counts toward elapsed time, so the sprite stays at rest for delay seconds before
	/// the arc runs for timeLength seconds. jumpMode true raises the sprite by up to height units.
	/// False treats height as the peak vertical scale factor.
	/// </summary>
	public void Jump(float height, float timeLength, float delay, bool jumpMode)
	{
		jumpAni.onAnimation = true;
		jumpAni.loop = false;
		jumpAni.time = 0;
		jumpAni.timeLength = timeLength;
		jumpAni.delay = delay;
		jumpAni.jumpMode = jumpMode;
		jumpAni.height = height;
	}

	/// <summary>
	/// Same setup as Jump, but OnEndJump rewinds the time, so the delay repeats before every
	/// bounce.
	/// </summary>
	public void JumpLoop(float height, float timeLength, float delay, bool jumpMode)
	{
		jumpAni.onAnimation = true;
		jumpAni.loop = true;
		jumpAni.time = 0;
		jumpAni.timeLength = timeLength;
		jumpAni.delay = delay;
		jumpAni.jumpMode = jumpMode;
		jumpAni.height = height;
	}

	public void StopJump()
	{
		jumpAni.onAnimation = false;
		spriteRenderer.transform.localPosition = spriteOriginPos;
		spriteRenderer.transform.localScale = spriteOriginScale;
	}

	public void UpdateView(float deltaTime)
	{
		if (jumpAni.onAnimation)
		{
			jumpAni.time += deltaTime;

			if (jumpAni.jumpMode)
				UpdateJump1(deltaTime);
			else
				UpdateJump2(deltaTime);
		}

		if (showSpriteAni.onAnimation)
		{
			showSpriteAni.time += deltaTime;

			// Reverts to the sprite captured in Awake, not to any image set later through
			// SetImage.
			if (showSpriteAni.time >= showSpriteAni.timeLength)
			{
				showSpriteAni.onAnimation = false;
				spriteRenderer.sprite = originSprite;
			}
		}

		if (showFxAni.onAnimation)
		{
			showFxAni.time += deltaTime;

			// Fx alpha holds at 1 for the first half of timeLength, then eases to 0 over the
			// second half; e.g. timeLength 1.0, time 0.75 gives fadeProgress 0.5 and alpha 0.5.
			float fadeProgress = Mathf.Clamp01(showFxAni.time / showFxAni.timeLength * 2.0f - 1.0f);

			fxRenderer.color = Color.white.WithA(Mathf.SmoothStep(1, 0, fadeProgress));

			if (showFxAni.time >= showFxAni.timeLength)
			{
				showFxAni.onAnimation = false;
				fxRenderer.enabled = false;
			}
		}

		if (moveAni.onAnimation)
		{
			Vector3 currentPos = transform.localPosition;
			Vector3 delta = moveAni.targetPos - currentPos;
			float length = delta.magnitude;
			float speedLength = moveAni.speed * deltaTime;

			// Moves by at most speed*deltaTime along the straight line to the target. For example,
			// speed 2, deltaTime 0.1 and distance 0.5 give a step of 0.2, which covers 40% of
			// delta. A step that would reach or pass the target snaps to it and stops.
			if (speedLength < length)
			{
				transform.localPosition = currentPos + delta * (speedLength / length);
			}
			else
			{
				moveAni.onAnimation = false;
				transform.localPosition = moveAni.targetPos;
			}
		}
	}

	void UpdateJump1(float deltaTime)
	{
		if (jumpAni.time < jumpAni.timeLength + jumpAni.delay)
		{
			// Example: delay 0.2, timeLength 0.5, time 0.45 gives k = 0.5, and the parabola below
			// turns that into 1, the peak.
			float k = Mathf.Clamp01((jumpAni.time - jumpAni.delay) / jumpAni.timeLength);
			//parabola shape
			k = k * (1 - k) * 4;

			Vector3 p = spriteOriginPos;
			p.y += jumpAni.height * k;
			spriteRenderer.transform.localPosition = p;
			spriteRenderer.transform.localScale = spriteOriginScale;
		}
		else
		{
			spriteRenderer.transform.localPosition = spriteOriginPos;
			spriteRenderer.transform.localScale = spriteOriginScale;
			OnEndJump();
		}
	}

	void UpdateJump2(float deltaTime)
	{
		if (jumpAni.time < jumpAni.timeLength + jumpAni.delay)
		{
			float k = Mathf.Clamp01((jumpAni.time - jumpAni.delay) / jumpAni.timeLength);
			//parabola shape
			k = k * (1 - k) * 4;
			// For height 1.2 at the peak, y scale is 1.2 and x scale is 1/1.2, about 0.83, so the
			// sprite stretches tall and thin.
			float t = Mathf.Lerp(1, jumpAni.height, k);
			spriteRenderer.transform.localScale = Vector3.Scale(spriteOriginScale, new Vector3(1/t, t, 1));
		}
		else
		{
			spriteRenderer.transform.localPosition = spriteOriginPos;
			spriteRenderer.transform.localScale = spriteOriginScale;
			OnEndJump();
		}
	}

	/// <summary>
	/// Shared end step for both jump modes; a looping jump restarts its timer instead of finishing.
	/// </summary>
	void OnEndJump()
	{
		if (jumpAni.loop)
			jumpAni.time = 0;
		else
			jumpAni.onAnimation = false;
	}

	public void SetRotation(float r)
	{
		rotationCenter.localRotation = Quaternion.Euler(0, 0, r);
	}

	public void SetOrder(int v)
	{
		spriteRenderer.sortingOrder = v;
	}

	public void ShowSprite(int spriteIndex, float time)
	{
		// A null array or an out-of-range index is ignored and changes no state.
		if (sprites != null && spriteIndex >= 0 && spriteIndex < sprites.Length)
		{
			showSpriteAni.onAnimation = true;
			showSpriteAni.timeLength = time;
			showSpriteAni.time = 0;
			showSpriteAni.spriteIndex = spriteIndex;
			spriteRenderer.sprite = sprites[spriteIndex];
		}
	}

	public void ShowFx(float time)
	{
		// Without an fx renderer the call does nothing, so UpdateView never reaches the fade code.
		if (fxRenderer)
		{
			showFxAni.onAnimation = true;
			showFxAni.timeLength = time;
			showFxAni.time = 0;
			fxRenderer.enabled = true;
		}
	}

	public void MoveTo(Vector3 targetPos, float speed)
	{
		moveAni.onAnimation = true;
		moveAni.targetPos = targetPos;
		moveAni.speed = speed;
	}

	/// <summary>
	/// Changes the speed of a move in progress without restarting or ending it.
	/// </summary>
	public void SetMoveSpeed(float speed)
	{
		moveAni.speed = speed;
	}
}
