/*
 * Pairs one UFO with one radio in a horizontal lane, and State reports which of them occupies it.
 * Init creates the pair once through the context and places both in the lane. Reset clears them
 * before a round. ShowUfo and ShowRadio swap the lane's occupant, and the two FlyAway overloads
 * send the UFO off.
 */
using UnityEngine;

class UfoLineInfo {
	public readonly UfoLineInfoContext context;
	public readonly int listIndex;
	public int ufoIndex;
	public Vector3 startPos;
	public float range;
	public UfoControl ufo;
	public RadioControl radio;
	bool limitedOrder;

	public UfoLineInfo(UfoLineInfoContext context, int listIndex) {
		this.context = context;
		this.listIndex = listIndex;
	}

	public enum StateValue {
		None,
		Ufo,
		UfoFlyAway,
		Radio,
	}

	public StateValue State {
		get {
			switch (ufo.GetState()) {
			case UfoControl.State.Show:
			case UfoControl.State.Normal:
				return StateValue.Ufo;
			case UfoControl.State.FlyAway:
				return StateValue.UfoFlyAway;
			}
			// Only reached when the UFO is in the None state.
			if (radio.isActiveAndEnabled) {
				return StateValue.Radio;
			}
			return StateValue.None;
		}
	}

	public void Init(UfoControlContext ufoContext, RadioControlContext radioContext, Vector3 pos1, Vector3 pos2) {
		if (ufo == null) {
			ufo = context.InstantiateUfo(listIndex);
		}
		if (radio == null) {
			radio = context.InstantiateRadio(listIndex);
		}

		var pos = pos1;
		// The lane height scales with listIndex; for example, pos1.y 2, pos2.y 3.5 and listIndex 2
		// give y = 5.
		pos.y += (pos2.y - pos1.y) * listIndex;
		startPos = pos;
		range = pos2.x - pos1.x;

		ufo.context = ufoContext;
		ufo.Init(pos, range);
		radio.context = radioContext;
		radio.index = listIndex;
		radio.transform.localPosition = pos;
	}

	public void Reset(bool limitedOrder) {
		this.limitedOrder = limitedOrder;
		ufoIndex = -1;
		ufo.ufoIndex = -1;
		radio.Hide();
		ufo.Reset();
	}

	public void UpdateView(float deltaTime, bool ufosPaused) {
		ufo.UpdateView(deltaTime, ufosPaused);
	}

	public bool FlyAway() {
		// Only a UFO still showing or moving is sent away, and the return value tells whether that
		// happened.
		if (State == StateValue.Ufo) {
			ufo.FlyAway(context.GetFlyAwayTarget(true));
			AudioFx.OnMoveFailed();
			return true;
		} else {
			return false;
		}
	}

	public void FlyAway(int ufoIndex, int charIndex, bool correct) {
		// A negative charIndex keeps the UFO's current image.
		if (charIndex >= 0) {
			ufo.SetImage(context.SpriteOf(ufoIndex, charIndex, true));
		}
		ufo.FlyAway(context.GetFlyAwayTarget(correct));
		AudioFx.OnMove();
	}

	public void ShowRadio() {
		radio.Show(startPos, range);
	}

	public void ShowUfo(int ufoIndex) {
		this.ufoIndex = ufoIndex;
		radio.Hide();

		var ufo = this.ufo;
		ufo.ufoIndex = ufoIndex;
		ufo.SetImage(context.SpriteOf(ufoIndex, 0, false));
		// In limited-order rounds the UFO shows its one-based order, so index 0 shows "1".
		ufo.SetText(limitedOrder ? (ufoIndex + 1).ToString() : string.Empty);
		float timeLength = context.MoveTimeLengthOf(ufoIndex);
		// Limited order doubles the swing time; for example, 3 s becomes 6 s.
		ufo.Show(ufoIndex, context.IsWideUfo(ufoIndex), limitedOrder ? timeLength * 2 : timeLength);
	}
}
