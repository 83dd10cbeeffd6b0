using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Black full-screen overlay driven by the static calls. There is one per canvas, found again by
/// child name, and it is destroyed when a fade ends unless its end callback started a new one.
/// </summary>
public class FadeInOutScreen : MonoBehaviour
{
	float curAlpha;
	Coroutine curRt;
	bool ended = true;

	public static void StartFadeIn(Canvas canvas, float time = 0.2f, Action endFunc = null)
	{
		StartAction(canvas, time, (comp) => {
			comp.StartFade(1f, 0f, time, endFunc);
		});
	}

	public static void StartFadeOut(Canvas canvas, float time = 0.2f, Action endFunc = null)
	{
		StartAction(canvas, time, (comp) => {
			comp.StartFade(0f, 1f, time, endFunc);
		});
	}

	static void StartAction(Canvas canvas, float time, Action<FadeInOutScreen> actionFunc)
	{
		string name = "FadeInOut";
		FadeInOutScreen comp;
		// Reusing the existing child lets a new fade take over a running one instead of stacking a
		// second overlay.
		var t = canvas.transform.FindChild(name);
		if (t != null)
		{
			comp = t.GetComponent<FadeInOutScreen>();
		}
		else
		{
			var image = UIUtil.AddFullScreenImage(canvas.GetComponent<RectTransform>(), name, Color.black);
			var g = image.gameObject;
			var rt = g.GetComponent<RectTransform>();
			rt.localPosition += new Vector3(0, 0, -3);
			comp = g.AddComponent<FadeInOutScreen>();
		}

		actionFunc(comp);
	}

	void UpdateAlpha()
	{
		var img = GetComponent<UnityEngine.UI.Image>();
		var c = img.color;
		c.a = curAlpha;
		img.color = c;
	}

	/// <summary>
	/// If a fade is still running, it resumes from the current alpha and scales time by the
	/// distance left. E.g. a 0 to 1 fade stopped at 0.4, then a 1 to 0 fade, takes 0.4 of time.
	/// </summary>
	void StartFade(float a1, float a2, float time, Action endFunc = null)
	{
		if (curRt != null)
			StopCoroutine(curRt);
		float start = a1;
		float end = a2;
		if (!ended)
		{
			float t = Mathf.Clamp01((a2 - curAlpha) / (a2 - a1));
			start = curAlpha;
			time *= t;
		}
		curAlpha = start;
		time = Mathf.Max(time, 0.001f);
		ended = false;
		if (time < 0.001f)
		{
			EndFade(endFunc);
		}
		else
		{
			UpdateAlpha();
			curRt = StartCoroutine(UpdateRt(start, end, time, endFunc));
		}
	}

	/// <summary>
	/// endFunc runs while the overlay still covers the screen; the object is destroyed right after,
	/// unless endFunc started a new fade on it.
	/// </summary>
	void EndFade(Action endFunc)
	{
		ended = true;
		if (endFunc != null)
			endFunc();
		if (ended)
			Destroy(gameObject);
	}

	IEnumerator UpdateRt(float startAlpha, float endAlpha, float timeLength, Action endFunc)
	{
		float curTime = 0;
		while (curTime < timeLength)
		{
			yield return new WaitForEndOfFrame();
			curTime += Time.deltaTime;
			curAlpha = Mathf.SmoothStep(startAlpha, endAlpha, curTime / timeLength);
			UpdateAlpha();
		}
		EndFade(endFunc);
	}
}
