/*
 * Easing helpers and frame-driven coroutines that feed a 0..1 progress value to a caller's
 * callback. Duration and DropAnimation return iterators that the caller must start.
 * StartSmoothLerp and StartSmoothShowHide start their own coroutine on the given MonoBehaviour and
 * return an Animation, and the coroutine checks its stopFlag after each wait. When a path runs to
 * completion, it sends an exact end value (0 or 1) after its loop, so the target lands on its
 * final state.
 */
using UnityEngine;
using System.Collections;
using System;

public class AniUtil
{
	/// <summary>
	/// Despite the name, raises t to the fourth power; for example, 0.5 gives 0.0625.
	/// </summary>
	public static float Quad(float t)
	{
		return Mathf.Pow(t, 4);
	}

	public static float Sept(float t)
	{
		return Mathf.Pow(t, 7);
	}

	public static float SmoothStep01(float t)
	{
		return Mathf.SmoothStep(0, 1, Mathf.Clamp01(t));
	}

	/// <summary>
	/// Parabola that peaks at 1 when t = 0.5 (0.5 * 0.5 * 4).
	/// </summary>
	public static float JumpLerp(float t)
	{
		// f(0) = f(1) = 0
		return t * (1 - t) * 4f;
	}

	public class Animation
	{
		public MonoBehaviour mb;	/// for start coroutine
		public Action<float> updateFunc;
		public Action endFunc;
		/// <summary>
		/// Setting this makes the running coroutine exit at its next check without sending the
		/// final value or calling endFunc.
		/// </summary>
		public bool stopFlag = false;

		public Animation(MonoBehaviour mb)
		{
			this.mb = mb;
		}
	}

	/// <summary>
	/// Calls action(0) at once, then once per frame with elapsed/timeLength, then action(1). The
	/// loop breaks before a fraction of 1 or more is sent, so only the final call passes exactly 1.
	/// </summary>
	public static IEnumerator Duration(float timeLength, Action<float> action)
	{
		action(0);

		var t = 0f;
		while (true)
		{
			yield return null;
			t += Time.deltaTime;
			if (t >= timeLength)
				break;
			action(t / timeLength);
		}

		action(1);
	}

	public static Animation StartSmoothLerp(MonoBehaviour mb, float timeLength, Action<float> updateFunc, Action endFunc = null)
	{
		var ani = new Animation(mb);
		ani.updateFunc = updateFunc;
		ani.endFunc = endFunc;

		// Applied synchronously so the target shows its start state before the first frame wait.
		updateFunc(0);
		mb.StartCoroutine(SmoothLerpRt(ani, timeLength));

		return ani;
	}

	static IEnumerator SmoothLerpRt(Animation ani, float timeLength)
	{
		if (ani.stopFlag)
			yield break;

		var t = 0f;
		while (true)
		{
			yield return new WaitForEndOfFrame();
			if (ani.stopFlag)
				yield break;

			t += Time.deltaTime;
			if (t >= timeLength)
				break;
			ani.updateFunc(SmoothStep01(t / timeLength));
		}
		ani.updateFunc(1);

		if (ani.endFunc != null)
			ani.endFunc();
	}

	public static Animation StartSmoothShowHide(MonoBehaviour mb, float t1, float t2, float t3, Action<float> updateFunc, Action endFunc = null)
	{
		var ani = new Animation(mb);
		ani.updateFunc = updateFunc;
		ani.endFunc = endFunc;

		updateFunc(0);
		mb.StartCoroutine(SmoothShowHideRt(ani, t1, t2, t3));

		return ani;
	}

	static IEnumerator SmoothShowHideRt(Animation ani, float t1, float t2, float t3)
	{
		if (ani.stopFlag)
			yield break;

		// show
		var t = 0f;
		while (true)
		{
			yield return new WaitForEndOfFrame();
			if (ani.stopFlag)
				yield break;

			t += Time.deltaTime;
			if (t >= t1)
				break;
			ani.updateFunc(SmoothStep01(t / t1));
		}
		ani.updateFunc(1);

		// Hold phase; stopFlag is only checked after the whole wait has passed.
		yield return new WaitForSeconds(t2);
		if (ani.stopFlag)
			yield break;
		// hide
		t = 0f;
		while (true)
		{
			yield return new WaitForEndOfFrame();
			if (ani.stopFlag)
				yield break;

			t += Time.deltaTime;
			if (t >= t3)
				break;
			// Runs the easing backwards, from 1 down to 0.
			ani.updateFunc(SmoothStep01(1 - t / t3));
		}
		ani.updateFunc(0);

		if (ani.endFunc != null)
			ani.endFunc();
	}

	public static IEnumerator DropAnimation(float timeLength, Action<float> f)
	{
		var time = 0f;
		f(1f);

		while (true)
		{
			yield return null;
			time += Time.deltaTime;

			if (time >= timeLength)
				break;

			var t = time / timeLength;

			// Decaying bounce |cos(2πt²)|·(1−t)². At t = 0.5 the cosine argument is π/2, so the
			// value touches 0. The amplitude shrinks to 0 at t = 1, and the t² makes the bounces
			// come faster toward the end.
			var v = Mathf.Abs(Mathf.Cos(t * t * Mathf.PI * 2f) * Mathf.Pow(1 - t, 2));

			f(v);
		}

		f(0f);
	}
}
