/*
 * Raises a plain C# event whenever Unity reports that this object's RectTransform dimensions
 * changed, so other code can react without subclassing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIRectChange : UIBehaviour
{
	public event Action RectTransformDimensionsChanged;

	protected override void OnRectTransformDimensionsChange() {
		base.OnRectTransformDimensionsChange();

		if (RectTransformDimensionsChanged != null)
		{
			RectTransformDimensionsChanged();
		}
	}
}
