/*
 * Loads one language's translation JSON into a shared TranslationsData, either from a cached file
 * or by downloading it, and calls the given callback after each successful parse. A downloaded
 * text is written to the cache only after it parses, so the cache keeps the last good copy.
 */
using UnityEngine;
using System.Collections;

public class TranslationsLoader  
{
    private TranslationsData data;
    private string dataUrl;
    private SystemLanguage lang;
    private System.Action onUpdated;

    private string JsonDataFile;
    public TranslationsLoader(TranslationsData data, string translationsUrl, SystemLanguage lang)
    {
        this.data = data;
        this.lang = lang;
        JsonDataFile = "TranslationsData_" + lang;
        // Appends the language in lowercase, as in "&lang=english", so the given URL must already
        // carry a query string.
        dataUrl = translationsUrl + "&lang=" + lang.ToString().ToLower();
    }
    public string DataUrl { get { return dataUrl; } }

    public void StartLoading(MonoBehaviour mb, bool forceReload, System.Action onUpdated)
    {
        this.onUpdated = onUpdated;

        // When forceReload is false, a cached copy that parses ends the call with no download. An
        // empty or unparsable cache falls through to downloading.
        if (!forceReload && LoadFromFile())
        {
            return;
        }

        data.isLoading = true;
        data.loadingError = string.Empty;
        mb.StartCoroutine(DownloadConfig());
    }

    public bool LoadFromFile()
    {
        // Load from standard save location.
        string txt = DataFileManager.Instance.ReadFile(JsonDataFile);
        return LoadFromString(txt);
    }

    IEnumerator DownloadConfig()
    {
        Debug.Log("<color=aqua>Download Translations.. " + lang + "</color>");

        var www = new WWW(DataUrl);

        yield return www;

        // Cleared before the error check, so both failure and success end the loading state.
        data.isLoading = false;
        if (!string.IsNullOrEmpty(www.error))
        {
            data.loadingError = www.error;
            yield break;
        }

        string txt = www.text;

        // Wrap in try/catch so a formatting exception doesn't leave us hanging in a coroutine.
        try
        {

            if (LoadFromString(txt))
            {
                WriteToFile(txt);
            }

        }
        catch (System.Exception e)
        {
            data.loadingError = e.ToString();
        }
    }

    public void WriteToFile(string txt)
    {
        DataFileManager.Instance.WriteFile(JsonDataFile, txt);
    }

    /// <summary>
    /// On success this clears the loading flags and calls onUpdated, which for Translations is
    /// FireOnUpdated. On failure it returns false without calling onUpdated, and a parse error is
    /// left in loadingError by TranslationsData.
    /// </summary>
    public bool LoadFromString(string txt)
    {
        if (data.LoadFromString(txt))
        {
            data.isLoading = false;
            data.loadingError = string.Empty;

            if (onUpdated != null)
            {
                onUpdated();
            }
            return true;
        }
        return false;
    }
}
