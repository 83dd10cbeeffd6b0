using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text, number and colour of the Text on the same object.
/// </summary>
public class TextControl : MonoBehaviour {
    [System.NonSerialized]
    Text textComp;

    public Text Text {
        get {
            if (textComp == null) {
                textComp = GetComponent<Text>();
            }
            return textComp;
        }
    }

    public string text {
        get { return Text.text; }
        set { Text.text = value; }
    }

    /// <summary>
    /// Shows the number as plain digits.
    /// </summary>
    public int number {
        set { Text.text = value.ToString(); }
    }

    public Color color {
        get { return Text.color; }
        set { Text.color = value; }
    }
}
