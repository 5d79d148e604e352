/*
 * Lets a List<VideoSetting> act like a dictionary keyed by Path, using linear scans; a null list
 * reads as empty and ignores writes.
 */
using System.Collections.Generic;
using ViewModel;

public static class ListVideoSettingEx
{
	public static bool ContainsKey(this List<VideoSetting> dic, string key)
	{
		if (dic == null)
		{
			return false;
		}
		int count = dic.Count;
		for (int i = 0; i < count; i++)
		{
			if (dic[i].Path == key)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Does not check for an existing key, so the same path can be added twice.
	/// </summary>
	public static void Add(this List<VideoSetting> dic, string key, LocalVideoFormat format)
	{
		dic.Add(new VideoSetting(key, format));
	}

	/// <summary>
	/// Updates the matched entry's format and moves it to the end of the list. PlayerConfigure
	/// trims from index 0 when the list grows too long, so entries changed most recently are the
	/// last to be removed.
	/// </summary>
	public static void SetKeyValue(this List<VideoSetting> dic, string key, LocalVideoFormat format)
	{
		if (dic == null)
		{
			return;
		}
		int count = dic.Count;
		for (int i = 0; i < count; i++)
		{
			if (dic[i].Path == key)
			{
				dic[i].LocalVideoFormat = format;
				dic.Add(dic[i]);
				dic.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Returns the first match's format, or null when the path is absent.
	/// </summary>
	public static LocalVideoFormat GetKeyValue(this List<VideoSetting> dic, string key)
	{
		if (dic == null)
		{
			return null;
		}
		int count = dic.Count;
		for (int i = 0; i < count; i++)
		{
			if (dic[i].Path == key)
			{
				return dic[i].LocalVideoFormat;
			}
		}
		return null;
	}
}
