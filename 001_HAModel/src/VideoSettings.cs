/*
 * Serializable wrapper that lets JsonUtility save and load the video setting list.
 */
using System;
using System.Collections.Generic;
using ViewModel;

[Serializable]
public class VideoSettings
{
	public List<VideoSetting> LocalVideoFormatDic;

	public VideoSettings()
	{
	}
}
