/*
 * Holds shared constants, including the Success and Default codes that BaseResult uses. It also
 * defines the local-video result type, where LocalVideos wraps an array of LocalVideoInfo entries,
 * each with a name, path and thumbnail path, in a BaseResult.
 */
using System;
using UnityEngine;

namespace Model
{
	public class Constant
	{
		public const string LocalVideoCategoryId = "LOCAL_VIDEO_CATEGORY";
		public const string PlayHistoryCategoryId = "PLAY_HISTORY_CATEGORY";
		//view  数据为空
		public const int InvalidID = -1;
		public const int Default = -999;
		public const int Success = 0;

		public const int PRIORITY = 10; // 优先级
		public const int PRIORITY_M = 20; // 优先级中
		public const int PRIORITY_H = 30; // 优先级高

		public const int DefaultStartType = 0; 
		public const int StartToPlayerType = 1; 
	}

	[System.Serializable]
	public class LocalVideoInfo
	{
		public string name;//FileInfo.FullName
		public string path;
		public string thumbPath;

	}

	[System.Serializable]
	public class LocalVideos : BaseResult
	{
		public LocalVideoInfo[] data;
	}
}
