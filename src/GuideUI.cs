/*
 * Holds the text where a guide panel shows its limit.
 */
using UnityEngine;

public class GuideUI : MonoBehaviour {
	public TextControl countText;
}
