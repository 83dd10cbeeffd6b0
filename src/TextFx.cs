/*
 * Spawns floating text on a UI root at the screen position of a world point. Each label rises 50
 * units while fading out over half a second, then destroys itself. CreateFx builds the holder,
 * StartFx adds the Text child and schedules destruction, and UpdateMotion eases position and alpha
 * every frame.
 */
using UnityEngine;

// Text Effects
public class TextFx : MonoBehaviour {
    CanvasGroup spritesCg;
    float time = 0;
    Vector3 pos1;
    Vector3 pos2;
    float timelen = 0.5f;

    public static void CreateFx(RectTransform uiFxRoot, Vector3 pos, string txt, Color color) {
        var screenSize = Camera.main.pixelRect.size;

        // convert world to screen
        Vector2 viewportPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
        // scale to match uiFxRoot's size
        viewportPoint.x *= uiFxRoot.rect.width / screenSize.x;
        // Pixels are rescaled to uiFxRoot's units: with a 1920-pixel-wide screen and a 960-wide
        // root, x is halved.
        viewportPoint.y *= uiFxRoot.rect.height / screenSize.y;

        var go = new GameObject();
        var rect = go.AddComponent<RectTransform>();
        rect.SetParent(uiFxRoot);
        rect.localPosition = viewportPoint;
        rect.localScale = Vector3.one;
        rect.localRotation = Quaternion.identity;
        rect.sizeDelta = Vector2.one * 100;
        go.name = "TextFx";
        var fx = go.AddComponent<TextFx>();
        fx.StartFx(pos, txt, color);
    }

    void StartFx(Vector3 pos, string txt, Color color) {
        gameObject.layer = LayerMask.NameToLayer("UI");

        var t = CreateNumber(transform);
        // The text starts 100 units above the spawn point and rises to 150.
        t.transform.localPosition = Vector3.up * 100;
        t.color = color;
        t.text = txt;
        // The whole effect is destroyed after timelen, when the fade has just reached zero.
        Destroy(gameObject, timelen);

        pos1 = t.transform.localPosition;
        pos2 = pos1 + Vector3.up * 50;
        spritesCg = t.gameObject.AddComponent<CanvasGroup>();
        spritesCg.blocksRaycasts = false;
        spritesCg.interactable = false;

        // Sets the first frame at once, so the label never shows at full opacity in an unanimated
        // spot.
        UpdateMotion();
    }

    UnityEngine.UI.Text CreateNumber(Transform parent) {
        var go = new GameObject();
        go.name = "Text";
        go.layer = gameObject.layer;
        var rect = go.AddComponent<RectTransform>();
        rect.SetParent(parent);
        rect.localScale = Vector3.one;
        rect.localPosition = Vector3.zero;
        rect.sizeDelta = Vector2.one * 30;
        var txt = go.AddComponent<UnityEngine.UI.Text>();
        txt.font = GameResources.Instance.numberFont;
        txt.fontSize = 48;
        txt.alignment = TextAnchor.MiddleCenter;
        txt.horizontalOverflow = HorizontalWrapMode.Overflow;
        txt.verticalOverflow = VerticalWrapMode.Overflow;
        var s = go.AddComponent<UnityEngine.UI.Shadow>();
        s.effectDistance = new Vector2(2, -2);
        return txt;
    }

    void Update() {
        UpdateMotion();
    }

    void UpdateMotion() {
        // Guards frames before StartFx has created the text.
        if (spritesCg == null) {
            return;
        }
        
        time += Time.deltaTime;
        var t = time / timelen;
        // Squared ease, slow then fast: at half time s = 0.25, so the text has risen 12.5 units
        // and alpha is 0.75.
        var s = Mathf.Clamp01(t * t);
        spritesCg.transform.localPosition = Vector3.Lerp(pos1, pos2, s);
        spritesCg.alpha = 1 - s;
    }

}
