/*
 * Runs one UFO's life cycle as a state machine advanced by UpdateView: Show slides it in, Normal
 * swings it between two points, and FlyAway shrinks it toward a target and then deactivates it.
 * Init sets the swing path and the light start, Show begins each appearance, and Reset or FlyAway
 * ends it. A character touching the UFO is reported as captured only for a near-vertical contact
 * normal. In every state but None, a light sprite steps through five positions once a second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UfoControl : MonoBehaviour {
	public enum State {
		None,
		Show,
		Normal,
		FlyAway,
	}

	State state;
	/// <summary>
	/// Seconds spent in the current state; SetState zeroes it only on an actual change.
	/// </summary>
	float stateTime;

	[System.NonSerialized]
	public int ufoIndex;
	[System.NonSerialized]
	public UfoControlContext context;

	Vector3 pos1;
	Vector3 pos2;
	Rigidbody2D body;
	public BoxCollider2D collider;
	/// <summary>
	/// The original collider size, so a wide UFO doubles it without compounding across shows.
	/// </summary>
	Vector2 colliderSize0;

	Vector3 flyAwayFromPos;
	Vector3 flyAwayTargetPos;

	public SpriteRenderer spriteRenderer;
	public SpriteRenderer lightRenderer;
	public Transform nextLightPos;
	public TextControl text;

	int moveCount;
	float moveTime;
	float moveTimeLength;

	static readonly int lightPosCount = 5;
	Vector3 firstLightPos;
	Vector3 lightPosStep;
	int lightPosIndex;
	float lightPosTime;

	public State GetState() {
		return state;
	}

	void Awake() {
		body = GetComponent<Rigidbody2D>();
		firstLightPos = lightRenderer.transform.localPosition;
		// Offset between light markers; index n puts the light n steps from the first position.
		lightPosStep = nextLightPos.localPosition - firstLightPos;
		colliderSize0 = collider.size;
	}

	public void Init(Vector3 pos1,  float range) {
		this.pos1 = pos1;
		this.pos2 = pos1 + Vector3.right * range;
		transform.localPosition = pos1;
		// Random start index and phase, so lights on different UFOs start out of step.
		lightPosIndex = UnityEngine.Random.Range(0, lightPosCount);
		lightPosTime = UnityEngine.Random.Range(0f, 1f);
	}

	void OnCollisionEnter2D(Collision2D col) {
		var fc = col.collider.GetComponent<FlyingCharacter>();
		if (fc) {
			OnContact(fc, col);
		}
	}

	/// <summary>
	/// A contact that goes on is checked again, so a character that first touched the side can
	/// still be captured.
	/// </summary>
	void OnCollisionStay2D(Collision2D col) {
		var fc = col.collider.GetComponent<FlyingCharacter>();
		if (fc) {
			OnContact(fc, col);
		}
	}

	void OnContact(FlyingCharacter fc, Collision2D col) {
		if (col.contacts != null && col.contacts.Length > 0) {
			Vector2 normal = col.contacts[0].normal.normalized;
			// Normal y below -0.9 means within about 26 degrees of straight down; side contacts
			// are ignored.
			if (normal.y < -0.9f) {
				context.OnCapture(this, fc);
			}
		}
	}

	void SetState(State s) {
		if (state != s) {
			state = s;
			stateTime = 0;
		}
	}

	public void UpdateView(float deltaTime, bool pauseMove) {
		if (state == State.None) {
			return;
		}
		stateTime += deltaTime;
		if (state == State.Show) {
			// For the first 0.5 s, SmoothStep eases the UFO from 3 units left of pos1 onto pos1.
			if (stateTime < 0.5f) {
				float p = Mathf.SmoothStep(0, 1, stateTime / 0.5f);
				transform.localScale = Vector3.one;
				transform.localPosition = Vector3.Lerp(pos1 + Vector3.left * 3f, pos1, p);
			} else {
				SetState(State.Normal);
			}
		} else if (state == State.FlyAway) {
			if (stateTime < 1f) {
				// stateTime serves directly as the 0–1 fraction, so the UFO shrinks to nothing
				// over one second.
				float p = Mathf.SmoothStep(0, 1, stateTime);
				transform.localScale = Vector3.one * (1 - p);
				transform.localPosition = Vector3.Lerp(flyAwayFromPos, flyAwayTargetPos, p);
			} else {
				// Setting None before deactivating makes later UpdateView calls return early and
				// lets the owner see the slot as empty.
				SetState(State.None);
				gameObject.SetActive(false);
			}
		} else if (state == State.Normal) {
			if (!pauseMove) {
				UpdateMove(deltaTime);
			}
		}

		lightPosTime += deltaTime;
		// Subtracting 1 keeps the leftover time, so steps stay one second apart on average.
		if (lightPosTime > 1f) {
			lightPosTime -= 1f;
			lightPosIndex = (lightPosIndex + 1) % lightPosCount;
			lightRenderer.transform.localPosition = firstLightPos + lightPosStep * lightPosIndex;
		}
	}

	public void UpdateMove(float deltaTime) {
		moveTime += deltaTime;
		// moveCount is 0 right after Show, so the first call only starts swing 1. Odd swings run
		// from pos1 to pos2 and even swings run back; for example, with moveTimeLength 2, swing 1
		// takes 2 s to the right. The position is not set on the frame a swing rolls over.
		if (moveTime >= moveTimeLength || moveCount == 0) {
			++moveCount;
			moveTime = 0;
		}
		else {
			float p = Mathf.SmoothStep(0, 1, moveTime / moveTimeLength);
			if ((moveCount % 2) == 0) {
				p = 1 - p;
			}
			transform.localPosition = Vector3.Lerp(pos1, pos2, p);
		}
	}

	public void SetImage(Sprite s) {
		this.spriteRenderer.sprite = s;
	}

	public void SetText(string s) {
		this.text.text = s;
	}

	public void Reset() {
		SetState(State.None);
		collider.enabled = false;
		gameObject.SetActive(false);
	}

	public void Show(int ufoIndex, bool isWideUfo, float moveTimeLength) {
		name = string.Format("ufo_{0}{1}", ufoIndex, isWideUfo ? "_wide" : string.Empty);
		moveCount = 0;
		this.moveTimeLength = moveTimeLength;
		if (isWideUfo) {
			// A wide UFO gets a collider twice as wide at the same height.
			collider.size = new Vector2(colliderSize0.x * 2, colliderSize0.y);
		} else {
			collider.size = colliderSize0;
		}
		SetState(State.Show);
		transform.localPosition = pos1 + Vector3.left * 10f;
		transform.localScale = Vector3.one;
		collider.enabled = true;
		gameObject.SetActive(true);
	}

	public void FlyAway(Vector3 flyAwayTargetPos) {
		flyAwayFromPos = transform.localPosition;
		this.flyAwayTargetPos = flyAwayTargetPos;
		// The collider is turned off first, so no capture can happen while the UFO flies away.
		collider.enabled = false;
		text.text = string.Empty;
		SetState(State.FlyAway);
	}
}
