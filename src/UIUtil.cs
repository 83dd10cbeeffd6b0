/*
 * uGUI helpers that build UI objects under a parent, place a RectTransform over a world position,
 * measure a canvas's pixel ratio and fade a GameObject through its CanvasGroup alpha with
 * SmoothStep. FadeTo runs its coroutine on the caller's MonoBehaviour, so the fade ends early if
 * that behaviour is destroyed or its GameObject is deactivated.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class UIUtil
{
	public static void AddDelegate(this EventTrigger et, EventTriggerType ty, UnityAction<BaseEventData> f)
	{
		var entry = new EventTrigger.Entry();
		entry.eventID = ty;
		entry.callback.AddListener(f);
		et.triggers.Add(entry);
	}

	public static Image AddFullScreenImage(RectTransform parent, string name, Color color)
	{
		var g = new GameObject();
		g.name = name;
		g.transform.SetParent(parent);

		var rt = g.AddComponent<RectTransform>();
		rt.localPosition = Vector3.zero;
		rt.localScale = Vector3.one;
		// Stretch anchors with a zero sizeDelta make the image fill its parent exactly.
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.anchoredPosition = Vector2.zero;
		rt.sizeDelta = Vector2.zero;

		g.AddComponent<CanvasRenderer>();
		var img = g.AddComponent<Image>();
		img.color = color;

		return img;
	}

	/// <summary>
	/// Using World position to set screen position.
	/// </summary>
	public static void AlignToWorld(GameObject g, Camera viewCamera, Vector3 pos)
	{
		var rp = g.GetComponent<RectTransform>();
		AlignToWorld(rp, viewCamera, pos);
	}

	/// <summary>
	/// Using World position to set screen position.
	/// </summary>
	public static void AlignToWorld(RectTransform rp, Camera viewCamera, Vector3 pos)
	{
		if (viewCamera == null)
		{
			viewCamera = Camera.main;
		}

		var vp = viewCamera.WorldToFullViewport(pos);
		var parent = rp.parent.GetComponent<RectTransform>();
		var size = parent.rect.size;
		// Local position is measured from the parent's pivot, so the offset moves the origin to
		// the lower-left corner. For example, a parent of 800x600 with pivot (0.5, 0.5) and
		// viewport (0.25, 0.5) gives (200−400, 300−300) = (−200, 0).
		rp.localPosition = AlignToWorld(size, -Vector2.Scale(size, parent.pivot), vp);
	}

	public static Vector3 AlignToWorld(Vector2 screenSize, Vector2 offset, Vector2 vp)
	{
		return Vector2.Scale(screenSize, vp) + offset;
	}

	public static T CreateUI<T>(Transform parent) where T : Component
	{
		var g = new GameObject();
		var rt = g.AddComponent<RectTransform>();
		g.AddComponent<CanvasRenderer>();
		rt.SetParent(parent);
		rt.localPosition = Vector3.zero;
		rt.localRotation = Quaternion.identity;
		rt.localScale = Vector3.one;

		return g.AddComponent<T>();
	}

	public static Text CreateText(Transform parent)
	{
		var text = CreateUI<Text>(parent);
		text.font = MirolixSystem.Instance.DefaultFont;
		text.fontSize = 20;
		text.alignment = TextAnchor.MiddleCenter;
		text.horizontalOverflow = HorizontalWrapMode.Overflow;
		text.verticalOverflow = VerticalWrapMode.Overflow;
		return text;
	}

	/// <summary>
	/// Walks up from t to the nearest Canvas and returns its rect height divided by its pixel
	/// height; for example, 1080 units on a 540-pixel canvas gives 2. Returns 1 when no canvas is
	/// found.
	/// </summary>
	public static float PixelRatioOf(Transform t)
	{
		Canvas canvas = null;
		while(canvas == null && t != null)
		{
			canvas = t.GetComponent<Canvas>();
			t = t.parent;
		}
		if (canvas == null)
		{
			return 1.0f;
		}
		var rt = canvas.GetComponent<RectTransform>();
		return rt.rect.height / canvas.pixelRect.height;
	}

	public static void FadeFromTo(MonoBehaviour mb, GameObject g, float fromValue, float toValue, float time, Action oncomplete = null)
	{
		// A time of 0 takes the synchronous branch, so alpha is set to fromValue at once and the
		// real fade starts from it.
		FadeTo(mb, g, fromValue, 0f);
		FadeTo(mb, g, toValue, time, oncomplete);
	}

	public static void FadeTo(MonoBehaviour mb, GameObject g, float toValue, float time, Action oncomplete = null)
	{
		g.SetActive(true);

		var cg = g.GetComponent<CanvasGroup>();
		if (cg == null)
		{
			cg = g.AddComponent<CanvasGroup>();
		}

		// Starts from the current alpha, so a fade begun partway continues from wherever alpha is.
		var fromValue = cg.alpha;

		Action<float> updateF = (x) =>
		{
			cg.alpha = x;
		};

		// Times of 0.001 or less set the target and call oncomplete immediately.
		if (time > 0.001f)
			mb.StartCoroutine(FadeToRt(fromValue, toValue, time, updateF, oncomplete));
		else
		{
			updateF(toValue);
			if (oncomplete != null)
				oncomplete();
		}
	}

	static IEnumerator FadeToRt(float fromValue, float toValue, float time, Action<float> update, Action oncomplete)
	{
		var t = 0f;
		while (t < time)
		{
			yield return new WaitForEndOfFrame();
			t += UnityEngine.Time.deltaTime;
			// The final partial step is skipped so that the last write is exactly toValue.
			if (t < time)
			{
				var v = Mathf.SmoothStep(fromValue, toValue, t / time);
				update(v);
			}
		}
		update(toValue);

		if (oncomplete != null)
			oncomplete();
	}

	public static void SetPositionFromWorld(this RectTransform rt, Vector3 worldPos)
	{
		var vp = UnityEngine.Camera.main.WorldToViewportPoint(worldPos);
		var size = rt.parent.GetComponent<RectTransform>().rect.size;
		// Maps viewport 0.5 to local 0; for example, vp.x = 0.75 in an 800-wide parent gives x =
		// 200.
		rt.localPosition = new Vector2(size.x * (vp.x - 0.5f), size.y * (vp.y - 0.5f));
	}
}
