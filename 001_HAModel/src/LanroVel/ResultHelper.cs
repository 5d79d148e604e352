/*
 * Serializable data classes for video detail, playback, recommendation, advert and album
 * responses, most deriving from BaseResult or PageResult so callers can check success and paging.
 * VodDetail holds VodInfo entries, each with VolumeInfo episodes whose VolumeSourceInfo entries
 * carry the playable sources. IsErrorData guards the first level of that chain before it is read.
 * VodInfo turns its raw fields into display strings, capping themes, countries and directors at
 * two, and copies itself into a VodBriefInfo. Playback format and the 360 check are read only from
 * the first source of the first volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using UnityEngine;

namespace LanroVel
{

	[System.Serializable]
	public class Vodlist : PageResult
	{
		public Content[] content;
		public string columnName;
		public int total;
	}

	//专辑接口
	[System.Serializable]
	public class AlbumResponse : PageResult
	{
		public Album album;
	}

	[System.Serializable]
	public class VodDetail : BaseResult
	{
		private const int FirstVod = 0;

		public VodInfo[] vodInfo;
		public string lastModify;
		public int expires;

		/// <summary>
		/// Returns true when any link from vodInfo to the first entry's volume array is null or
		/// empty. A false result means vodInfo[0].volume[0] can be indexed without a range or null
		/// error, though that element itself may still be null.
		/// </summary>
		public bool IsErrorData()
		{
			if (vodInfo == null || vodInfo.Length == 0 || vodInfo[FirstVod] == null
				|| vodInfo[FirstVod].volume == null || vodInfo[FirstVod].volume.Length == 0)
			{
				return true;
			}

			return false;
		}

	}

	[System.Serializable]
	public class ArtistBriefInfo
	{
		public string artistId;
		public string artistName;
		public Picture picture;
		public int role;//1001导演 1002演员 1003配音
		public int sequence;//排序
	}

	[System.Serializable]
	public class VolumeInfo
	{
		public string mvId;
		public string volumeId;
		public string volumeName;
		public string volumeDes;
		public int videoType;//	1：2D   2：3D
		public int volumeIndex;
		public VolumeSourceInfo[] volumeSourceInfos;

		public int volumePayType;//0:免费 1：收费 2：VIP免费  这个字段每一级都有

		/// <summary>
		/// Returns the source at index, or null when the array is null or index is outside
		/// 0..Length-1; for example, index 2 on a two-element array gives null.
		/// </summary>
		public VolumeSourceInfo GetVolumeSourceInfo(int index)
		{
			VolumeSourceInfo volumeSourceInfo = null;
			if (volumeSourceInfos != null && index >= 0 && index < volumeSourceInfos.Length)
			{
				for (int i = 0; i < volumeSourceInfos.Length; i++)
				{
					volumeSourceInfo = volumeSourceInfos[index];
				}
			}
			return volumeSourceInfo;
		}
	}


	[System.Serializable]
	public class VolumeSourceInfo
	{
		public int spId;
		public string spVolumeId;
		public int definition;//1标清，2高清，3超清,4,蓝光
		public string url;// http地址
		public string onlineTime;
		public string activeTime;
		public int duration;
		public int titlesFlag;//片头：0 无片头，1有片头
		public int tailleaderFlag; //片尾：0 无片尾，1 有片尾
		public string subtitle;//英文字幕
		public Audio[] audio;
		public int preview;//预览标识，0：关闭预览信息，1：开启预览信息
		public string mediaId;
		public string format;//视频格式，如：mp4
		public string contentCode;
		public string videoFormat;//文件格式：2D平面，3dTb,tbSbs，3dSbs,sbsTb,180,360,360Tb,360Sbs， 500 3dSg
		public override string ToString()
		{
			string s = "spId = " + spId + ", spVolumeId = " + spVolumeId + ", mediaId = " + mediaId;
			return s;
		}
	}
	[System.Serializable]
	public class Subtitle
	{
		public string language;//字幕语言
		public string subtitle; //url
	}
	[System.Serializable]
	public class Audio
	{
		//音源
		public string audioId;
		public string language;
		public string audioType;//对白，华语，粤语，英语，法语，俄语，日文，日语普通话，西班牙语，韩语，台语，藏语,
		//音源类型 : 1 = 左右双音道 2 = 5.1多轨道
		public string audioUrl;//音源播放地址
		public string audioSample;

	}
	[System.Serializable]
	public class VodInfo
	{
		public string vodId;
		public int spId;
		public SpVodId[] spVodId;
		public string vodName;
		public string vodType;//0:电影    1:电视剧
		public string ratingId;
		public string summary;
		/// <summary>
		/// 缩略图
		/// </summary>
		public Picture picture;
		public string score;
		public string scoreType;
		public string albumId;
		public int sum;
		/// <summary>
		/// 是否显示全集（电影不显示），0：不展示，1：展示
		/// </summary> 
		public int beOverFlag;
		public string vodDes;
		public string categoryType;//1普通视频 2为VR视频
		public string[] theme;//0个或者多个剧情类型
		public string updateFrequency;
		/// <summary>
		/// 新增lite接口的附加字段
		/// 1：可以购买或者收费, 2：包月， 3：单点
		/// </summary>
		public int applyType;//1:可以购买或者收费, 2:包月， 3:单点
		public long playNum;
		public string productionCountry;
		public string releaseDate;
		public string stationTag;
		public string template;//1海报模板页 2媒体模板页 3默认模板页

		/// <summary>
		/// 片级付费标识，0：已购买，1：免费，2：收费，3：VIP免费
		/// </summary>
		public int payType;

		//优惠券标识
		public string settlementExtra;

		/// <summary>
		/// 短视频标识, “0”表示长视频
		/// </summary>
		public string shortVideoFlag;


		public ArtistBriefInfo[] artist;

		public VolumeInfo[] volume;
		public CompatInfo compat;

		/// <summary>
		/// 根据volumeId获取VolumeInfo
		/// </summary>
		/// <param name="volumeId"></param>
		/// <returns></returns>
		public VolumeInfo GetVolumeInfoById(string volumeId)
		{
			// Linear search for the first volume whose volumeId equals the argument by string ==;
			// returns null when volume is null or nothing matches.
			VolumeInfo volumeInfo = null;
			if (volume != null)
			{
				for (int i = 0; i < volume.Length; i++)
				{
					if (volume[i].volumeId == volumeId)
					{
						volumeInfo = volume[i];
						break;
					}
				}
			}
			return volumeInfo;
		}

		public Model.VideoType GetVideoType()
		{
			// Anything other than null, empty or "0" counts as Drama, for example "1" or "2";
			// IsDrama relies on this mapping.
			if (string.IsNullOrEmpty(vodType) || vodType == "0")//IM-21609优化
			{
				return Model.VideoType.Movie;
			}

			return Model.VideoType.Drama;
		}

		/// <summary>
		/// 影视剧判断几集几集或者电影
		/// </summary>
		/// <returns></returns>
		public bool IsDrama()
		{
			return GetVideoType() == VideoType.Drama;
		}

		/// <summary>
		/// 短视频判断
		/// </summary>
		/// <returns></returns>
		public bool JudgeShortVideo()
		{
			// False for a missing flag or "0", which the field comment calls long video.
			return !string.IsNullOrEmpty(shortVideoFlag) && shortVideoFlag != "0";
		}

		/// <summary>
		/// Joins at most two non-empty theme entries with "·", skipping empty ones, so ["", "A",
		/// "B", "C"] gives "A·B". A null array is logged and yields an empty string.
		/// </summary>
		public string GetTheme()
		{
			if (theme == null)
			{
				VRLogger.Log("GetTheme is null!");//VRLogger兼容Mono
				return string.Empty;
			}
			StringBuilder builder = new StringBuilder();
			int count = 0;
			for (int i = 0; i < theme.Length && count < 2; i++)
			{
				if (theme[i].Length > 0)
				{
					count++;
					// The separator is added only before the second entry, so the result never
					// starts with "·".
					if (builder.Length > 0)
					{
						builder.Append("·");
						builder.Append(theme[i]);
					}
					else
					{
						builder.Append(theme[i]);
					}
				}

			}
			return builder.ToString();
		}

		public string GetCountry()
		{
			if (string.IsNullOrEmpty(productionCountry))
			{
				VRLogger.Log("Null productionCountry");//VRLogger兼容Mono
				return string.Empty;
			}
			StringBuilder builder = new StringBuilder();
			// Keeps the first two non-empty comma-separated parts, so "CN,,US,UK" gives "CN·US".
			// Parts are not trimmed, so a space after a comma stays in the output.
			string[] areas = productionCountry.Split(',');
			for (int i = 0, j = 0; i < areas.Length && j < 2; i++)
			{
				if (areas[i].Length > 0)
				{
					j++;
					if (builder.Length > 0)
					{
						builder.Append("·");
						builder.Append(areas[i]);
					}
					else
					{
						builder.Append(areas[i]);
					}
				}
			}
			return builder.ToString();
		}

		public string GetDirector()
		{
			if (artist == null || artist.Length == 0)
				return string.Empty;
			StringBuilder builder = new StringBuilder();
			int count = 0;
			// Takes at most two artists with role 1001, each followed by " / ".
			for (int i = 0; i < artist.Length && count < 2; i++)
			{
				if (artist[i].role == 1001)
				{
					builder.Append(artist[i].artistName + " / ");
					count++;
				}

			}
			// Removing the last two characters drops the final "/ ", and TrimEnd removes the space
			// left before it, so "A / B / " becomes "A / B". With no match the builder is empty,
			// length is -2, nothing is removed and the result is empty.
			int length = builder.Length - 2;
			if (length > 0)
			{
				builder.Remove(length, 2);
			}

			return builder.ToString().TrimEnd();
		}

		/// <summary>
		/// 主演
		/// </summary>
		/// <returns></returns>
		public string GetStarring()
		{
			if (artist == null || artist.Length == 0)
				return string.Empty;
			StringBuilder builder = new StringBuilder();
			// Unlike GetDirector there is no cap: every artist with role 1002 or 1003 is included
			// in array order, and the sequence field plays no part in that order.
			for (int i = 0; i < artist.Length; i++)
			{
				if (artist[i].role == 1002 || artist[i].role == 1003)
				{
					builder.Append(artist[i].artistName + " / ");
				}

			}
			// Same trailing-separator trim as in GetDirector.
			int length = builder.Length - 2;
			if (length > 0)
			{
				builder.Remove(length, 2);
			}

			return builder.ToString().TrimEnd();
		}

		public VodBriefInfo GetVodBriefInfo()
		{
			// This overload always allocates a new VodBriefInfo.
			return GetVodBriefInfo(null);
		}

		public VodBriefInfo GetVodBriefInfo(VodBriefInfo briefInfo)
		{
			VodBriefInfo info;
			// Fills the given instance, or a new one when null, and returns it. Arrays and objects
			// such as spVodId, picture, artist, theme and volume are shared by reference, not
			// cloned. Fields not assigned here, such as vodDes, template, applyType and
			// shortVideoFlag, keep their previous values on a reused instance.
			if (briefInfo == null)
			{
				info = new VodBriefInfo();
			}
			else
			{
				info = briefInfo;
			}
			info.vodId = vodId;
			info.spId = spId;
			info.spVodId = spVodId;
			info.vodName = vodName;

			//IM-21609，废弃了该字段，客户端手动转换
			int vodTypeNum = 0;
			// int.TryParse leaves vodTypeNum at 0 when vodType is null, empty or non-numeric, so
			// such items get vodType 0 in the brief info.
			int.TryParse(vodType, out vodTypeNum);
			info.vodType = vodTypeNum;
			info.ratingId = ratingId;
			info.summary = summary;
			info.picture = picture;
			info.score = score;
			info.scoreType = scoreType;
			info.albumId = albumId;
			info.sum = sum;
			info.beOverFlag = beOverFlag;
			info.payType = payType;
			info.categoryType = categoryType;
			info.theme = theme;
			info.playNum = playNum;
			info.productionCountry = productionCountry;
			info.releaseDate = releaseDate;
			info.artist = artist;
			info.compat = compat;
			info.volume = volume;

			VRLogger.Log("[VodInfo]:GetVodBriefInfo, vodBriefInfo vodType = " + info.vodType);
			return info;
		}

		public VideoFormat GetVideoFormatByVolume()
		{
			// Reads videoFormat only from the first source of the first volume; any missing link
			// or empty string yields V_PLANE.
			if (volume == null || volume.Length < 1)
			{
				return VideoFormat.V_PLANE;
			}
			if (volume[0] == null)
			{
				return VideoFormat.V_PLANE;
			}
			if (volume[0].volumeSourceInfos == null || volume[0].volumeSourceInfos.Length < 1
				|| volume[0].volumeSourceInfos[0] == null)
			{
				return VideoFormat.V_PLANE;
			}

			string videoFormatStr = volume[0].volumeSourceInfos[0].videoFormat;
			if (string.IsNullOrEmpty(videoFormatStr))
			{
				return VideoFormat.V_PLANE;
			}
			else
			{
				int videoFormatInt = 0;
				// A numeric string is cast straight to VideoFormat, so "5" gives (VideoFormat)5.
				// Text forms like those listed on the videoFormat field fail to parse and fall
				// back to V_PLANE.
				if (int.TryParse(videoFormatStr, out videoFormatInt))
				{
					return (VideoFormat)videoFormatInt;
				}
				else
				{
					return VideoFormat.V_PLANE;
				}
			}
		}

		//暂时简单判断
		public bool Is360()
		{
			// Depends entirely on GetVideoFormatByVolume, so a VOD whose first source lacks a
			// numeric format is never reported as 360.
			VideoFormat videoFormat = GetVideoFormatByVolume();
			return videoFormat == VideoFormat.V_360
				|| videoFormat == VideoFormat.V_360_SBS
				|| videoFormat == VideoFormat.V_360_TB;
		}
	}

	/// <summary>
	/// get play url from http url
	/// </summary>
	[System.Serializable]
	public class PlayUrlResp : BaseResult
	{
		public bool fromNetWork;
		//cache info
		public bool needResponseCache;
		public bool responseSuccess;
		public bool responseHavelastModify;
		public bool expired;

		public string url;
	}

	/// <summary>
	/// SOP3.0 稳定性/「需要展示购买卡片请求VOD详情」转「直接请求vodplay」
	/// 加密和片长接口
	/// </summary>
	[System.Serializable]
	public class PlayVodResp : BaseResult
	{
		public string[] playURLs;
		public GetLicenseTrigger[] triggers;

		public string GetFirstValidPlayUrl()
		{
			// Returns element 0 as it is, whatever its content; only a null or empty array yields
			// string.Empty.
			if (playURLs == null || playURLs.Length == 0)
				return string.Empty;
			return playURLs[0];
		}

		public GetLicenseTrigger GetFirstValidTrigger()
		{
			// A missing or empty triggers array yields a new GetLicenseTrigger with empty-string
			// fields, so in that case callers get a non-null object.
			if (triggers == null || triggers.Length == 0)
				return new GetLicenseTrigger();
			return triggers[0];
		}
	}

	/// <summary>
	/// SOP3.0 稳定性/「需要展示购买卡片请求VOD详情」转「直接请求vodplay」
	/// 请求licenseServer 授权的Trigger 字段
	/// </summary>
	[System.Serializable]
	public class GetLicenseTrigger
	{
		/// <summary>
		/// Both fields start as string.Empty, so a default-constructed trigger, as returned by
		/// GetFirstValidTrigger, has no null fields.
		/// </summary>
		public string licenseURL = string.Empty;
		public string customData = string.Empty;
	}

	[System.Serializable]
	public class RecmSubject : BaseResult
	{
		public RecmVod[] vods;

		public override string ToString()
		{
			// Logs each RecmVod at debug level and returns an empty string; each RecmVod.ToString
			// call does its own logging.
			for (int i = 0; i < vods.Length; i++)
			{
				VRLogger.LogDebug("Number" + i + "RecmVod: " + vods[i].ToString());
			}

			return String.Empty;
		}
	}

	/// <summary>
	/// 运营版块
	/// </summary>
	[System.Serializable]
	public class RecmVod : PageResult
	{
		public string subjectId;
		public string title;
		public VodBriefInfo[] vodList;

		public override string ToString()
		{
			// Writes the subject, the title and each item's poster URLs to the debug log. The
			// returned string is always empty, so the logging is the only effect.
			VRLogger.LogDebug("subjectId: " + subjectId);
			VRLogger.LogDebug("title: " + title);
			VRLogger.LogDebug("-----");

			for (int i = 0; i < vodList.Length; i++)
			{
				VRLogger.LogDebug("Number" + i + " picture: " + vodList[i].picture);
				VRLogger.LogDebug("Number" + i + "img Horizontal url: " + vodList[i].picture.GetSmallestTitlePosterUrl());
				VRLogger.LogDebug("Number" + i + "img Vertical url: " + vodList[i].picture.GetSmallestVerticalPosterUrl());
			}
			VRLogger.LogDebug("-----");
			return String.Empty;
		}
	}

	/// <summary>
	/// 广告
	/// </summary>
	[System.Serializable]
	public class Advert
	{
		//广告ID
		public string advertId;

		public string advertName;

		//图片信息
		public Picture picture;

		//广告语副标题
		public string advertSubtitle;

		//广告语描述
		public string advertDesc;

		//时长 毫秒
		public int time;

		//uri字段
		public AdvertAction[] actionInfo;

		//adType ('0','无','1','图片'	,'2','GIF'	,'3','视频',	'5','交互广告',	'6','网页',	'999','跑马灯'	,'11','packageInfo字段'	,'12','UUID字段'	,'	13','数字ID字段')
		public string adType;

		//	广告来源 ( '1' : 系统广告 ; '2' : 平台广告 )
		public string source;

		public CompatInfo compat;
	}

	[System.Serializable]
	public class AdvertAction
	{
		public string packageName;
		public string packageVersion;
		public string actionType;
		public string action;

	}

	/// <summary>
	/// 专辑信息
	/// </summary>
	[System.Serializable]
	public class Album
	{

		public string albumId;
		public string albumName;
		public string albumDes;
		public string albumNotes;
		public Picture[] picture;

		/// <summary>
		/// 专辑里免费影片的总数量(IM-21609废弃)
		/// </summary>
		public int count;

		/// <summary>
		/// 专辑里的短视频信息
		/// </summary>
		public VodBriefInfo[] vodList;

		public string template; // 模板页 默认1

		public CompatInfo compat;
	}
}
