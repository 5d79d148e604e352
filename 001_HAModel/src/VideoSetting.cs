/*
 * Serializable pair of a video path and its format, one saved list entry.
 */
using System;
using ViewModel;

[Serializable]
public class VideoSetting
{
	public string Path;

	public LocalVideoFormat LocalVideoFormat;

	public VideoSetting(string path, LocalVideoFormat localVideoFormat)
	{
		this.Path = path;
		this.LocalVideoFormat = localVideoFormat;
	}
}
