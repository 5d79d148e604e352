using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI texts by key, read once from the "strings" text resource
/// ({"Strings":[{"Key":"OK","Value":"OK"}, ...]}). An unknown key gives an empty string, so a
/// caller such as NoticeParams can show the key itself instead.
/// </summary>
public static class StringResource
{
    [Serializable]
    private class StringModels
    {
        public List<StringModel> Strings;
    }

    [Serializable]
    private struct StringModel
    {
        public string Key;

        public string Value;
    }

    private const string RESOURCE_NAME = "strings";

    private static Dictionary<string, string> strings;

    public static string Get(string key)
    {
        if (strings == null)
        {
            Load();
        }

        string value;
        if (key != null && strings.TryGetValue(key, out value))
        {
            return value;
        }

        VRLogger.Log("[StringResource]: no text for key " + key);
        return string.Empty;
    }

    private static void Load()
    {
        strings = new Dictionary<string, string>();
        TextAsset textAsset = Resources.Load<TextAsset>(RESOURCE_NAME);
        if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
        {
            VRLogger.LogError("[StringResource]: resource " + RESOURCE_NAME + " is missing.");
            return;
        }

        StringModels models = JsonUtility.FromJson<StringModels>(textAsset.text);
        for (int i = 0; i < models.Strings.Count; i++)
        {
            strings[models.Strings[i].Key] = models.Strings[i].Value;
        }
    }
}
