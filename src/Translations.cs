/*
 * Holds the translation table for one language as a lazily created singleton that survives scene
 * loads. Data comes either from a bundled JSON resource or, through TranslationsLoader, from a
 * cache file or a download. After each successful load, FireOnUpdated refreshes the LocalizedText
 * components and raises onUpdated.
 */
using UnityEngine;

public class Translations : MonoBehaviour 
{
    private static Translations instance;
    public static Translations Instance
    {
        get
        {
            // Outside play mode nothing is created, so this returns null until an instance exists.
            return instance ?? CreateInstance();
        }
    }
    static Translations CreateInstance()
    {
        if (Application.isPlaying)
        {
            GameObject obj = new GameObject();
            obj.name = "Translations";
            instance = obj.AddComponent<Translations>();
            instance.Init();
            DontDestroyOnLoad(obj);
        }
        return instance;
    }

    void Init()
    {
        LoadData(Application.systemLanguage);
    }

    TranslationsData data = new TranslationsData();
    SystemLanguage currentLang;

    public bool isLoading { get { return data.isLoading; } }

    public string loadingError
    {
        get
        {
            return string.IsNullOrEmpty(data.loadingError) ? string.Empty : data.loadingError;
        }
    }

    public TranslationsMetaData metaData { get { return data.metaData; } }
    public int NumEntries { get { return data.data.Count; } }
    public int LoadCount { get { return data.loadCount; } }
    public SystemLanguage CurrentLanguage { get { return currentLang; } }

    /// <summary>
    /// Starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event System.Action onUpdated = () => { };

    /// <summary>
    /// Looks for the resource "translations/&lt;language&gt;". If it is missing, ChineseSimplified
    /// retries Chinese and any other non-English language retries English, so Chinese itself goes
    /// straight to English. If English is missing too, nothing loads and no update fires, but
    /// currentLang keeps the last language tried.
    /// </summary>
    public void LoadData(SystemLanguage lang)
    {
        currentLang = lang;

        var filePath = string.Format("translations/{0}", currentLang);
        TextAsset textAsset = Resources.Load<TextAsset>(filePath);
        if (textAsset == null)
        {
            if (lang != SystemLanguage.English)
            {
                if (lang == SystemLanguage.ChineseSimplified)
                    LoadData(SystemLanguage.Chinese);
                else
                    LoadData(SystemLanguage.English);
            }
            return;
        }
        data.LoadFromString(textAsset.text);
        FireOnUpdated();
    }

    public void LoadData(SystemLanguage lang, string url, bool fromInternet)
    {
        currentLang = lang;
        var loader = new TranslationsLoader(data, url, currentLang);
        // fromInternet becomes the loader's forceReload, so false tries the cached file first.
        // FireOnUpdated runs only after a successful parse, which may happen later in a coroutine
        // on this object.
        loader.StartLoading(this, fromInternet, FireOnUpdated);
    }

    public string GetTextValue(string key)
    {
        string txt;
        // Keys are stored lowercased, so lookup ignores case. An empty or missing entry returns
        // the key itself, so untranslated text shows unchanged.
        data.data.TryGetValue(key.ToLower(), out txt);
        if (string.IsNullOrEmpty(txt))
            return key;
        return txt;
    }

    public string GetTextValue(string key, string defVal)
    {
        string txt;
        data.data.TryGetValue(key.ToLower(), out txt);
        if (string.IsNullOrEmpty(txt))
            return defVal;
        return txt;
    }

    public void FireOnUpdated()
    {
        // FindObjectsOfType returns only active objects, so inactive LocalizedText components are
        // skipped here.
        LocalizedText[] localizedTexts = FindObjectsOfType<LocalizedText>();
        for (int i = 0; i < localizedTexts.Length; i++)
        {
            LocalizedText lt = localizedTexts[i];
            lt.OnChangeLanguage();
        }
        onUpdated();
    }
}
