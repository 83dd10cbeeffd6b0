/*
 * Parses translation JSON into a dictionary with lowercase keys, plus metadata read from the same
 * root. It also carries the loading state that Translations and TranslationsLoader report.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;


public class TranslationsData
{
    public int loadCount = 0;
    public bool isLoading = false;
    public string loadingError;
    public TranslationsMetaData metaData;
    public Dictionary<string, string> data = new Dictionary<string, string>();

    void AddData(string key, string v)
    {
        data[key.Trim().ToLower()] = v;
    }

    /// <summary>
    /// Returns false without touching existing entries when the text is empty or cannot be parsed;
    /// otherwise it replaces every entry and increments loadCount. Each item of the "translations"
    /// array is read as key, value and preferred value. The third column wins unless it is empty,
    /// then the second is used, and a row with both empty is skipped. Rows whose keys match after
    /// trimming and lowercasing keep the last one.
    /// </summary>
    public bool LoadFromString(string txt)
    {
        if (string.IsNullOrEmpty(txt))
            return false;

        var json = JSON.Parse(txt);
        if (json == null)
        {
            Debug.LogError(txt);
            loadingError = "Parsing error!!";
            return false;
        }
        data.Clear();

        metaData = (TranslationsMetaData)JsonIO.JsonReader.LoadObject(json, null, typeof(TranslationsMetaData));

        JSONNode transNode = json["translations"];
        for (int i = 0; i < transNode.Count; i++)
        {
            JSONNode n = transNode[i];
            string key = n[0].Value;
            string val = n[1].Value;
            string valGoogle = n[2].Value;

            if (string.IsNullOrEmpty(valGoogle))
            {
                valGoogle = val;
            }
            if(!string.IsNullOrEmpty(valGoogle))
                AddData(key, valGoogle);
        }
        loadCount++;
        return true;
    }
}
