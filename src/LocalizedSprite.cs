/*
 * Sets this object's Image sprite to a per-language resource chosen from the current Translations
 * language, falling back to English. Translations.FireOnUpdated does not call it, so it runs at
 * Start or on a direct call.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedSprite : MonoBehaviour
{
    public string assetFilePath = string.Empty;

    void Start()
    {
        OnChangeLanguage();
    }

    void OnDestroy()
    {
    }

    public void OnChangeLanguage()
    {
        if (string.IsNullOrEmpty(assetFilePath))
            return;

        Image image = GetComponent<Image>();
        if (image != null)
        {
            Sprite res = LoadSprite();
            if (res != null)
            {
                image.sprite = res;
            }
        }
    }

    Sprite LoadSprite()
    {
        SystemLanguage lang = Translations.Instance.CurrentLanguage;
        // The resource path is the prefix plus the enum name, so "ui/banner" with Japanese gives
        // "ui/bannerJapanese". If both tries return null, the old sprite stays.
        Sprite res = Resources.Load<Sprite>(assetFilePath + lang);
        if (res != null)
            return res;
        else
        {
            res = Resources.Load<Sprite>(assetFilePath + SystemLanguage.English);
        }
        return res;
    }
}
