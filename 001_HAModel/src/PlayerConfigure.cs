/*
 * Persists player settings in PlayerPrefs: the screen distance as JSON, the keep-light flag as 1
 * or 0, and a capped list of per-video formats as JSON. The video list itself lives in Tools; this
 * class reads and writes it through Tools.GetlocalVideoFormatDic and wraps it in videoSettings for
 * serialization. GetVideoSettings must run before SaveVideoSettings, because videoSettings stays
 * null until then. SaveAll flushes PlayerPrefs to disk.
 */
using System.Collections.Generic;
using Model;
using UnityEngine;
using ViewModel;

public class PlayerConfigure
{
	public static readonly PlayerConfigure Instance = new PlayerConfigure();

	private const string SCREEN_DISTANCE = "ScreenDistance";

	private const string ALWAYS_LIGHT = "KeepLightOn";

	private const string VIDEO_SETTINGS = "VideoSettings";

	/// <summary>
	/// Upper limit on saved video entries before trimming starts.
	/// </summary>
	private const int VIDEO_SETTINGS_LENGTH = 100;

	private ScreenDistance screenDistanceCache;

	private VideoSettings videoSettings;

	public PlayerConfigure()
	{
	}

	public void SaveAll()
	{
		PlayerPrefs.Save();
		VRLogger.Log("save all settings", null);
	}

	public void SaveScreenDistance(ScreenDistance screenDistance)
	{
		this.screenDistanceCache = screenDistance;
		string text = JsonUtility.ToJson(screenDistance);
		PlayerPrefs.SetString("ScreenDistance", text);
		VRLogger.LogDebug("<Distance>:" + text, null);
	}

	public ScreenDistance GetScreenDistanceCache()
	{
		return this.screenDistanceCache;
	}

	public void GetScreenDistance()
	{
		string @string = PlayerPrefs.GetString("ScreenDistance", string.Empty);
		this.screenDistanceCache = JsonUtility.FromJson<ScreenDistance>(@string);
	}

	public void SavekeepLightOn(bool keepLightOn)
	{
		// Stored as 1 or 0; GetKeepLightOn reads an unset key as false.
		PlayerPrefs.SetInt("KeepLightOn", (!keepLightOn) ? 0 : 1);
	}

	public bool GetKeepLightOn()
	{
		return PlayerPrefs.GetInt("KeepLightOn", 0) == 1;
	}

	public void SaveVideoSettings()
	{
		// Removes only index 0, the oldest entry, once per save: 101 entries become 100, but 103
		// become 102.
		if (Tools.GetlocalVideoFormatDic() != null && Tools.GetlocalVideoFormatDic().Count > VIDEO_SETTINGS_LENGTH)
		{
			VRLogger.Log("<VideoSettings>:settings out of range,will remove one", null);
			Tools.GetlocalVideoFormatDic().RemoveAt(0);
		}
		// The wrapper refers to Tools' list, so later edits there show up in the next save.
		this.videoSettings.LocalVideoFormatDic = Tools.GetlocalVideoFormatDic();
		string text = JsonUtility.ToJson(this.videoSettings);
		PlayerPrefs.SetString("VideoSettings", text);
		VRLogger.Log("<VideoSettings>:save settings:", null);
		VRLogger.LogDebug(text, null);
	}

	/// <summary>
	/// Drops saved entries whose path is absent from data, then saves only if the count changed.
	/// Example: 5 saved entries, of which 3 appear in data, leave 3 and trigger a save. A null data
	/// removes every entry.
	/// </summary>
	public void RefreshVideoSettings(LocalVideoInfo[] data)
	{
		int num = (data != null) ? data.Length : 0;
		int num2 = (Tools.GetlocalVideoFormatDic() != null) ? Tools.GetlocalVideoFormatDic().Count : 0;
		// Walks backwards so RemoveAt never shifts an index that has not yet been visited.
		for (int i = num2 - 1; i >= 0; i--)
		{
			bool flag = false;
			for (int j = 0; j < num; j++)
			{
				if (Tools.GetlocalVideoFormatDic()[i].Path == data[j].path)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				Tools.GetlocalVideoFormatDic().RemoveAt(i);
				VRLogger.Log("<VideoSettings>:delete videoSettings of not exist file", null);
			}
		}
		if (Tools.GetlocalVideoFormatDic() != null && Tools.GetlocalVideoFormatDic().Count != num2)
		{
			VRLogger.Log("<VideoSettings>:videoSettings Changed,refresh!", null);
			this.SaveVideoSettings();
		}
	}

	public void GetVideoSettings()
	{
		string @string = PlayerPrefs.GetString("VideoSettings", string.Empty);
		VRLogger.Log("<VideoSettings>:get settings:", null);
		VRLogger.LogDebug(@string, null);
		this.videoSettings = JsonUtility.FromJson<VideoSettings>(@string);
		// Falls back to an empty list when nothing is stored or the stored JSON has no list.
		if (this.videoSettings == null || this.videoSettings.LocalVideoFormatDic == null)
		{
			this.videoSettings = new VideoSettings();
			this.videoSettings.LocalVideoFormatDic = new List<VideoSetting>();
		}
		// Hands the same list to Tools, so its later edits reach videoSettings.
		Tools.SetLocalVideoFormatSettings(this.videoSettings.LocalVideoFormatDic);
	}
}
