/*
 * Fills one row of the game item shop. Slot 0 is the item earned by watching an ad; the other
 * slots show item counts from IapProducts and a store price.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameItemUI : MonoBehaviour {

	public TextControl countText;
    public TextControl countText2;
    public ButtonControl button;
	public Image buttonBg;
	public TextControl buttonText;
	public Image bestIcon;
	public Sprite adsBtnSprite;
	public Sprite bestBtnSprite;

	public void Init(int index, Action<int> onClick, bool ready) {
		bestIcon.enabled = false;
		if (index == 0) {
			buttonBg.sprite = adsBtnSprite;
			buttonText.text = string.Empty;
            countText.number = 1;
            countText2.text = string.Empty;
        }else{
			// Slot 2 gets the highlighted button sprite and the best-value icon.
			if (index == 2) {
				buttonBg.sprite = bestBtnSprite;
				bestIcon.enabled = true;
			}
            IapProducts.GetGameItemCountAt(index, out var s1, out var s2);
            countText.text = s1;
            countText2.text = s2;
            {
				// The price text comes from the store product for this slot and is already
				// localized.
				var data = IapManager.Instance.ProductFromId(IapProducts.GameItem(index));
				buttonText.text = data.localizedPriceString;
			}
		}
		// ready only sets whether the button can be pressed; a click reports this row's index to
		// the caller.
		button.Button.interactable = ready;
		button.OnClick (() => {
			onClick (index);
		});
	}
}
