using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// JSON arrays for the Java side, and labels that must fit on one line of their Text.
/// </summary>
public static class StringTools
{
    private const string ELLIPSIS = "...";

    /// <summary>
    /// JsonUtility reads and writes objects only, so an array or a list travels inside this wrapper.
    /// </summary>
    [Serializable]
    private class JsonArray<T>
    {
        public T array;
    }

    /// <summary>
    /// Writes an array or a list as a bare JSON array, for example [{"spId":1},{"spId":2}]. Also
    /// called as an extension: contList.ToJsonArray().
    /// </summary>
    public static string ToJsonArray<T>(this T array)
    {
        JsonArray<T> wrapper = new JsonArray<T>();
        wrapper.array = array;
        string json = JsonUtility.ToJson(wrapper);
        // {"array":[...]} gives [...]: the first colon ends the key.
        int start = json.IndexOf(':') + 1;
        return json.Substring(start, json.Length - start - 1);
    }

    /// <summary>
    /// Reads a bare JSON array, as written by ToJsonArray, into an array or a list.
    /// </summary>
    public static T FromJsonArray<T>(string json)
    {
        return JsonUtility.FromJson<JsonArray<T>>("{\"array\":" + json + "}").array;
    }

    /// <summary>
    /// Width of str in the text's font and size, the sum of the character advances.
    /// </summary>
    public static int GetStrLength(string str, Text text)
    {
        int totalLen = 0;
        Font font = Font.CreateDynamicFontFromOSFont(text.font.fontNames, text.fontSize);
        font.RequestCharactersInTexture(str);
        for (int i = 0; i < str.Length; i++)
        {
            CharacterInfo charInfo;
            font.GetCharacterInfo(str[i], out charInfo);
            totalLen += charInfo.advance;
        }

        return totalLen;
    }

    /// <summary>
    /// Shows str in the text. A string wider than the text's rect is cut and ends with "...", so it
    /// stays on one line: for example "A very long title" may become "A very lo...".
    /// </summary>
    public static void SetText(Text text, string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            text.text = string.Empty;
            return;
        }

        float maxWidth = text.rectTransform.rect.width;
        if (GetStrLength(str, text) <= maxWidth)
        {
            text.text = str;
            return;
        }

        Font font = Font.CreateDynamicFontFromOSFont(text.font.fontNames, text.fontSize);
        font.RequestCharactersInTexture(str + ELLIPSIS);
        int width = GetStrLength(ELLIPSIS, text);
        int count = 0;
        for (; count < str.Length; count++)
        {
            CharacterInfo charInfo;
            font.GetCharacterInfo(str[count], out charInfo);
            if (width + charInfo.advance > maxWidth)
            {
                break;
            }
            width += charInfo.advance;
        }

        text.text = str.Substring(0, count) + ELLIPSIS;
    }
}
