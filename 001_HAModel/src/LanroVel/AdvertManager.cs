/*
 * Turns an advert's first action URL into in-app navigation or an Android launch, and declares the
 * serialisable catalog, content, picture and compatibility models and the error-code tables.
 * GetAdvert and GetAdvertData both read actionInfo[0].action and pass it to CheckInUrl. For a URL
 * whose host matches, CheckInUrl parses the path and query string, fills the Intent, and copies
 * every field into the static IntentData through SaveIntentData. GetAdvert shows a matching URL
 * through IntentManager and hands any other URL to Android through StartActivity, while
 * GetAdvertData always ends by opening the ability entrance. The model classes are plain data
 * filled by JsonUtility, with helpers that resolve poster URLs, the video format and visibility
 * rules.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AdvertManager
{
	public const string TAG = "AdvertManager:";
	/// <summary>
	/// Host that marks an advert URL as in-app navigation. CheckInUrl compares it with Uri.Host
	/// using plain string inequality, so any other host goes to StartActivity instead.
	/// </summary>
	private const string URL_DEFAULT = "com.galvorio.himovie.vr";

	/// <summary>
	/// Requires advert.actionInfo to hold at least one entry, because only the first action is
	/// used. When CheckInUrl accepts the URL it has already filled intent and IntentData, so the UI
	/// is shown from that intent. Otherwise the raw URL goes to Android unchanged.
	/// </summary>
	public static void GetAdvert(LanroVel.Advert advert, Intent intent)
	{
		string url = advert.actionInfo[0].action;
		VRLogger.LogDebug(TAG + url);
		if (CheckInUrl(url, intent))
		{
			IntentManager.Instance.ShowUIByIntent(intent, false);
			return;
		}

		StartActivity(url);
	}

	/// <summary>
	/// Returns false, leaving intent and IntentData untouched, when the host differs. Otherwise it
	/// writes intent and IntentData and returns true, even for an unknown path. urlstr must be an
	/// absolute URI, because new Uri(string) throws UriFormatException for a relative or malformed
	/// string.
	/// </summary>
	private static bool CheckInUrl(string urlstr, Intent intent)
	{
		Uri uri = new Uri(urlstr);
		if (uri.Host != URL_DEFAULT)
		{
			return false;
		}

		Dictionary<string, string> query = GetQueryString(uri.Query);
		// Both the intent and the static IntentData are flagged as inside before any query field
		// is read, so the flag is set even when the path is not recognised.
		intent.inSide = true;
		IntentData.inSide = true;
		intent.path = uri.AbsolutePath;
		// TryGetValue writes null into the out field when the key is missing. These four fields
		// are therefore overwritten on every accepted URL rather than keeping earlier values.
		query.TryGetValue("from", out intent.from);
		query.TryGetValue("channelId", out intent.channelId);
		query.TryGetValue("toPath", out intent.toPath);
		query.TryGetValue("needback", out intent.needback);
		// Each path reads only its own keys. For example, /showextvod?vodid=5&episode=2 sets vodId
		// to "5" and episode through SafeParseInt, while index keeps the intent's existing value
		// because it is parsed only when present.
		switch (intent.path)
		{
			case "/showextvod":
				query.TryGetValue("vodid", out intent.vodId);
				string episode = null;
				query.TryGetValue("episode", out episode);
				if (!string.IsNullOrEmpty(episode))
				{
					intent.episode = Tools.SafeParseInt(episode);
				}

				string index = null;
				query.TryGetValue("index", out index);
				if (!string.IsNullOrEmpty(index))
				{
					intent.index = Tools.SafeParseInt(index);
				}
				break;
			case "/showpage":
				query.TryGetValue("pageid", out intent.pageid);
				break;
			case "/showcolumn":
				query.TryGetValue("columnid", out intent.columnid);
				break;
			case "/showextalbum":
				query.TryGetValue("albumid", out intent.albumid);
				break;
			// /showcollect and /showhistory need no query keys beyond the four common ones read
			// above.
			case "/showcollect":
				break;
			case "/showhistory":
				break;
			case "/showfilter":
				query.TryGetValue("categoryid", out intent.categoryid);
				query.TryGetValue("filterid", out intent.filterid);
				query.TryGetValue("itemid", out intent.itemid);
				break;
			// An unknown path is only logged; the method still saves the intent and returns true.
			default:
				VRLogger.LogError(TAG + "PATH :" + intent.path);
				break;
		}

		// Runs after the switch so that IntentData also receives the path-specific fields just
		// read.
		SaveIntentData(intent);
		return true;
	}

	/// <summary>
	/// Copies the parsed intent into the static IntentData and encodes the path as a number:
	/// /showextvod 1, /showpage 2, /showcolumn 3, /showextalbum 4, /showcollect 5, /showhistory 6,
	/// /showfilter 7.
	/// </summary>
	private static void SaveIntentData(Intent intent)
	{
		switch (intent.path)
		{
			case "/showextvod":
				IntentData.toPath = 1;
				break;
			case "/showpage":
				IntentData.toPath = 2;
				break;
			case "/showcolumn":
				IntentData.toPath = 3;
				break;
			case "/showextalbum":
				IntentData.toPath = 4;
				break;
			case "/showcollect":
				IntentData.toPath = 5;
				break;
			case "/showhistory":
				IntentData.toPath = 6;
				break;
			case "/showfilter":
				IntentData.toPath = 7;
				break;
			// For an unknown path, IntentData.toPath keeps its previous value.
			default:
				VRLogger.LogError(TAG + "PATH :" + intent.path);
				break;
		}

		// Every field is copied whatever the path, so IntentData mirrors the whole intent,
		// including fields that this URL did not set.
		IntentData.inSide = intent.inSide;
		IntentData.needback = intent.needback;
		IntentData.from = intent.from;
		IntentData.channelId = intent.channelId;
		IntentData.vodId = intent.vodId;
		// episode and index are ints on the intent and are stored as decimal strings; for example,
		// 3 becomes "3".
		IntentData.episode = intent.episode.ToString();
		IntentData.index = intent.index.ToString();
		IntentData.pageid = intent.pageid;
		IntentData.columnid = intent.columnid;
		IntentData.albumid = intent.albumid;
		IntentData.itemid = intent.itemid;
		IntentData.categoryid = intent.categoryid;
		IntentData.filterid = intent.filterid;
	}

	/// <summary>
	/// Splits an escaped query into key/value pairs without URL-decoding them. Each
	/// '&amp;'-separated segment splits at its first '='. For example,
	/// "?a=1&amp;b=x=y&amp;c&amp;d=" gives a:"1" and b:"x=y", while c (no '=') and d (empty value)
	/// are dropped.
	/// </summary>
	private static Dictionary<string, string> GetQueryString(string queryString)
	{
		// Removes the '?' that Uri.Query starts with; any other '?' in the string is removed as
		// well.
		queryString = queryString.Replace("?", string.Empty);
		Dictionary<string, string> result = new Dictionary<string, string>();
		// Uri.Query is an empty string when the URL has no query, which yields an empty
		// dictionary.
		if (string.IsNullOrEmpty(queryString))
		{
			return result;
		}

		int length = queryString.Length;
		// The inner while loop leaves pos on the '&' or at the end of the string, and the for
		// increment then steps past that '&' to the start of the next segment.
		for (int pos = 0; pos < length; pos++)
		{
			int start = pos;
			int equalsPos = -1;
			while (pos < length && queryString[pos] != '&')
			{
				// Only the first '=' is recorded, so any later '=' characters stay inside the
				// value.
				if (queryString[pos] == '=' && equalsPos < 0)
				{
					equalsPos = pos;
				}
				pos++;
			}

			if (equalsPos >= 0)
			{
				string key = queryString.Substring(start, equalsPos - start);
				string value = queryString.Substring(equalsPos + 1, pos - equalsPos - 1);
				// Empty values are skipped, so a later TryGetValue reports such keys as missing
				// and yields null.
				if (!string.IsNullOrEmpty(value))
				{
					result.Add(key, value);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Hands a non-matching URL to Android through JNI. It parses the URL with android.net.Uri,
	/// builds an android.content.Intent from a fixed action string and that Uri, and starts it from
	/// Unity's current activity. This needs an Android player where these Java classes exist.
	/// </summary>
	private static void StartActivity(string url)
	{
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", url);
		AndroidJavaObject androidIntent = new AndroidJavaObject("android.content.Intent", "com.galvorio.himovie.vrsdk.hvi.VrLauncherActivty", uri);
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", androidIntent);
	}

	/// <summary>
	/// Variant of GetAdvert that ignores CheckInUrl's result. For a foreign host the intent is left
	/// untouched and nothing is launched, yet the ability entrance is opened in both cases.
	/// </summary>
	public static void GetAdvertData(LanroVel.Advert advert, Intent intent)
	{
		// Cleared before parsing, so IntentData.from stays null for a foreign host. An accepted
		// URL without a from key also leaves it null, because TryGetValue writes null.
		IntentData.from = null;
		string url = advert.actionInfo[0].action;
		VRLogger.LogDebug(TAG + "url : " + url);
		CheckInUrl(url, intent);
		VRLogger.LogDebug(TAG + "GetAdvertData open ability ha");
		HAModel.OpenAbility.OpenAbilityEntrance();
	}
}

namespace LanroVel
{
	/// <summary>
	/// Login result codes compared against LoginInfo.errorCode. Only SUCCESS (0) counts as a
	/// successful login in IsLoginSuccess.
	/// </summary>
	public class LoginErrorCode
	{
		public  const int EXCEPTION_DEFAULT_ERROR = -1;//异常导致的错误码.默认的错误码为-1

		public  const int SUCCESS = 0;               // 成功.

		public  const int EXCEPTION_SERVER_ERROR = 1; // 异常导致的错误码.

        public  const int EXCEPTION_NETWORK_ERROR = 2; // 网络异常.

        public  const int EXCEPTION_CBGAUTH = 3;     // 鉴权失败.

        public  const int EXCEPTION_GUEST_AUTH = 4;  // 游客鉴权失败.

        public  const int EXCEPTION_SAME_USER_OVER_LIMIT = 5; // 同一用户超过最大登录数.

        public  const int EXCEPTION_USER_IP_FORBIDDEN = 6; // 用户ip被封禁.

        public  const int LAUNCHER_LOCAL_VIDEO = 7; // Launcher播放本地视频请求登录.

        public  const int EXCEPTION_LOGIN_SUB_FAILED = 8;  // 订阅登录状态时发生错误.

        public const int EXCEPTION_LOGIN_CANCELED = 9; // 取消登陆

        public const int EXCEPTION_HVS_LOGOUT= 10;  //登录状态为登出状态,需要重新登陆

        public const int EXCEPTION_HVS_LOGOUT_FAILED=11; //重新登陆失败

        public const int EXCEPTION_TASK_NOT_ACCEPT = 12;  //SDK未响应，可能是SDK未初始化或正在初始化
	}

	public class PublicErrorCode {
		public  const int SUCCESS = 0;  //成功
		public  const int PARAM_ERROR = 1; //参数错误
		public  const int ILLEGAL_CONSOLE = 2; //非法终端
		public const int SERVER_BUSY = 3; // 服务器繁忙
		public const int TOO_MUCH_REQUEST = 4; // 频繁请求
		public const int DATABASE_ERROR = 5; // 数据库错误
		public const int INVALID_SERVICE_TOKEN = 1002;  //服务端临时性Token无效或已过期
		public const int CONTENT_NOT_EXIST = 2002; //内容不存在
		public const int ACTOR_NOT_EXIST = 2003; //人物不存在
		public const int COPYRIGHT_RESTRICTIONS = 2004; //有版权和专辑限制
		public const int FILTER_NOT_EXIST = 2005; //筛选项 不存在

		public const int WAY_NOT_EXIST = 206401; //公屏发消息挪到云端处理后返回点赞接口是错误码
		public const int LOCAL_CODE = 90007; // 合法的id，但是数据加载时该频道线程已经initPlayURL.
		public const int CONTENT_CODE_MOVIE = 204105; //片长超过限制
		public const int CONTENT_CODE_SPID = 204106; //无SP权限
		public const int CONDITION_CODE_FILTER_CONDITION = 204104;//搜索词小于2个字符

		public const int NET_TIMEOUT_NOMAL = 900000;//服务器返回超时
		public const int NET_TIMEOUT_FILTER = 900004;//筛选超时

		/// <summary>
		///  是否是公用错误码
		/// </summary>
		public static bool IsPublicErrorCode(int errorCode) {
			// Exactly the five codes 1 to 5 match. SUCCESS (0) and larger codes such as
			// INVALID_SERVICE_TOKEN (1002) return false.
			if (errorCode == PARAM_ERROR || errorCode == ILLEGAL_CONSOLE || errorCode == SERVER_BUSY
				|| errorCode == TOO_MUCH_REQUEST || errorCode == DATABASE_ERROR) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Login response deserialised by JsonUtility; errorCode comes from BaseResult.
	/// </summary>
	[Serializable]
	public class LoginInfo : BaseResult
	{
		public string loginStatus;

		public bool success;

		/// <summary>
		/// Success depends only on errorCode being 0; loginStatus and success are not consulted.
		/// </summary>
		public bool IsLoginSuccess()
		{
			return LoginErrorCode.SUCCESS == errorCode;
		}
	}

	/// <summary>
	/// Version and device compatibility rules attached to catalogs, columns, content and videos.
	/// The field initialisers give a default range of 0 to 999999999 with device "*".
	/// </summary>
	[Serializable]
	public class CompatInfo {
		public long minVersion;            // 应用兼容最小版本号.

		public long maxVersion = 999999999L;            // 应用兼容最大版本号.

		public string compatMode = "1";          // 2.应用兼容版本范围内可正常使用,低于最低版本可见;
                                                                      // 1.非兼容版本低于最低兼容版本号不可见;
                                                                      // 3.非兼容版本不可见;

		public string compatDevice = "*";        // 终端类型，多个终端之间只能是或的关系，可使用*匹配所有类型，写法参考产商-X-型号;
		public string terminalMode = "1";      // 1.端兼容机制版本范围内可正常使用,低于或者高于端兼容范围不可见;
		                             // 2.端兼容机制版本范围内可正常使用,高于端兼容范围不可见;
	}

	[Serializable]
	public class  CatalogBrief{
		public string  catalogId;
		public string catalogName;
		public string picture;
		public string method;
		/// <summary>
		/// Uses a verbatim identifier because fixed is a C# keyword; the field's name is still
		/// fixed, which JsonUtility matches against the JSON key "fixed".
		/// </summary>
		public int @fixed;
		public CompatInfo  compat;
	}

	[Serializable]
	public class FirstRootCategories : BaseResult
	{
		public CatalogBrief[] catalogList;
	}

	[Serializable]
	public class RootCategoryInfo : BaseResult
	{
		public Catalog catalog;

		public int hasNextPage;

		/// <summary>
		/// Requires catalog to be non-null and delegates to Catalog.ToString.
		/// </summary>
		public override string ToString()
		{

			return catalog.ToString();
		}

		/// <summary>
		/// Returns false for a null catalogId without querying EPGCacheManager. Requires catalog
		/// itself to be non-null.
		/// </summary>
		public bool HasLocalCache()
		{
			if (catalog.catalogId == null)
			{
				return false;
			}

			return EPGCacheManager.HasCache(catalog.catalogId);
		}
	}
	[Serializable]
	public class Catalog
	{
		public string catalogId; 	//catalogName 为CATEGORY_FIRST_SPLIT时有值

		public string catalogName;   // 类目名称;

		public RootCategInfo[] columnList;

		/// <summary>
		/// Builds a one-line dump. For example, catalogId 7, name Movies and one column A/12 give
		/// "catalogId: 7| catalogName: Movies| columnList: | columnName:A| columnId:12". A null
		/// columnList leaves the text ending after "columnList: ".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("catalogId: " + catalogId);
			sb.Append("| catalogName: " + catalogName);
			sb.Append("| columnList: ");
			if (null != columnList)
			{

				// Each columnList entry must be non-null, because its fields are read directly.
				for (int i = 0; i < columnList.Length; i++)
				{
					sb.Append("| columnName:" + columnList[i].columnName);
					sb.Append("| columnId:" + columnList[i].columnId);
				}
			}

			return sb.ToString();
		}
	}

	[Serializable]
	public class RootCategInfo
	{
		public string columnId;  // 栏目ID.

		public string columnName;	// 栏目名称.

		public int columnType;	// 栏目类型.

//@deprecated 1:横海报一级 2：横海报二级 ,5:图片轮播.
		public string template;

		public Content[] content;

		public CompatInfo compat; //兼容结构体
	}

	[Serializable]
	public class Content
	{
		public int type;  // 栏目推荐内容类型.

                          /**
                           * 内容类型:
                           * 1:影片_短视频
                           * 2:专辑
                           * 3:广告
                           * 4:单篇直播,
                           * 5:专题,
                           * 6:选集
                           * 7:频道直播
                           * 8:外链页 cms提供
                           */

		public string contentName;   // 内容名称.

		public string contentDes;    // 内容描述.

		public Picture picture;      // 栏目推荐内容海报.

		public string score;         // 栏目推荐内容评分.

		public VodBriefInfo vod;      // 影片简要信息.

		public Advert advert;        // 图片轮播信息.

		public Album album;          // 专辑简要信息.

		public RootCategInfo column; //二级分类

		public CompatInfo compat;    // 兼容结构体.
	}

	/// <summary>
	/// Brief video record. Its helpers handle a missing picture and missing volume data by falling
	/// back to an empty string or V_PLANE.
	/// </summary>
	[Serializable]
	public class VodBriefInfo
	{
		public string vodId;         // 物理视频内容.

		public int spId;

		public SpVodId[] spVodId;

		public string vodName;

		public int vodType;          // 影片类型.

		public int shortVideoFlag;   // 是否可跳转.

		public string ratingId;      // 影片时长.

		public string summary;       // 短视频简介.

		public Picture picture;      // 影片海报.

		public string score;         // 影片评分.

		public string scoreType;     // 评分类型.

		public string albumId;       // 所属专辑id.

		public int sum;              // 当前专辑下影片数.

		public int beOverFlag;       // 是否不支持倍速.

		public string actualOnlineTime; // 实际上线时间.值为1000L时不支持倍速.

		public int payType;          // 支付类型;0:内容免费、1:专辑免费、2:付费.

		public string categoryType;  // 登录状态.

		public string[] theme;        // 栏目推荐内容标签.

		public long playNum;        // 播放次数.

		public string productionCountry; // 影片国别.

		public string  releaseDate;      // 发行日期.

		public ArtistBriefInfo[] artist;      // 演职员列表.

		public CompatInfo compat;    // 兼容结构体.

		public string stationTag; //电台标识.

		public VolumeInfo[] volume; //影片分集信息

		public string algId; //推荐算法id

		/// <summary>
		/// Reads the title poster array, not horizontalPoster, at size S through
		/// Picture.GetSmallestTitlePosterUrl. A null picture gives an empty string.
		/// </summary>
		public string GetSmallestHorizontalPosterUrl()
		{
			if (picture == null)
			{
				return string.Empty;
			}

			return picture.GetSmallestTitlePosterUrl();
		}

		public string GetSmallestVerticalPosterUrl()
		{
			if (picture == null)
			{
				return string.Empty;
			}

			return picture.GetSmallestVerticalPosterUrl();
		}

		/// <summary>
		/// 如果是电视剧返回true
		/// </summary>
		/// <returns></returns>
		public bool IsDrama()
		{
			return vodType == 1;
		}

		/// <summary>
		/// Reads the format only from the first source of the first volume,
		/// volume[0].volumeSourceInfos[0].videoFormat. A null or empty array, or a null element, at
		/// any level falls back to V_PLANE.
		/// </summary>
		public VideoFormat GetVideoFormatByVolume()
		{
			if (volume == null || volume.Length < 1)
			{
				return VideoFormat.V_PLANE;
			}

			if (volume[0] == null)
			{
				return VideoFormat.V_PLANE;
			}

			if (volume[0].volumeSourceInfos == null || volume[0].volumeSourceInfos.Length < 1 || volume[0].volumeSourceInfos[0] == null)
			{
				return VideoFormat.V_PLANE;
			}

			string format = volume[0].volumeSourceInfos[0].videoFormat;
			VideoFormat vFormat;
			if (string.IsNullOrEmpty(format))
			{
				vFormat = VideoFormat.V_PLANE;
			}

			else
			{
				int formatInt = 0;
				// A numeric string is cast straight to VideoFormat, so "5" becomes (VideoFormat)5
				// even if no member has that value. A non-numeric string such as "3D" gives
				// V_PLANE.
				if (int.TryParse(format, out formatInt))
				{
					vFormat = (VideoFormat)formatInt;
				}

				else
				{
					vFormat = VideoFormat.V_PLANE;
				}
			}

			return vFormat;
		}

		public bool Is360()
		{
			// True for V_360, V_360_SBS and V_360_TB only; the V_PLANE fallback never counts as
			// 360.
			VideoFormat format = GetVideoFormatByVolume();
			return format == VideoFormat.V_360 || format == VideoFormat.V_360_SBS || format == VideoFormat.V_360_TB;
		}

		public string ToJson()
		{
			return JsonUtility.ToJson(this);
		}
	}

	[Serializable]
	public class SpVodId
	{
		public int spId;
		public string spVodId;
		public string cpId;
		public int playMode;
		public int settlementType;
	}

	[Serializable]
	public class Picture {
		public PictureItem[] horizontalPoster; //横海报<标题海报>.

		public PictureItem[] verticalPoster;   // 竖海报.

		public PictureItem[] background;       // 背景图海报.

		public PictureItem[] title;            // 标题海报.

		public PictureItem[] loadImg;          // 加载图海报

		public PictureItem[] horizontalAnimation;  //横动图

		public PictureItem[] verticalAnimation;     // 竖动图

		public CornerTag[] tags;

		public string GetSmallestTitlePosterUrl()
		{
			return GetTitle(PictureSize.S);
		}

		public string GetSmallestVerticalPosterUrl()
		{
			return GetVerticalPoster(PictureSize.S);
		}

		/// <summary>
		/// 获取竖海报
		/// </summary>
		public string GetVerticalPoster(PictureSize pSize)
		{
			return GetPictureItemUrl(verticalPoster, pSize);
		}

		/// <summary>
		/// 获取背景横图
		/// </summary>
		public string GetBackground(PictureSize pSize)
		{
			return GetPictureItemUrl(background, pSize);
		}

		/// <summary>
		/// 获取标题海报
		/// </summary>
		public string GetTitle(PictureSize pSize)
		{
			return GetPictureItemUrl(title, pSize);
		}

		/// <summary>
		/// 获取横海报动画
		/// </summary>
		/// <returns></returns>
		public string GetHorizontalAnimation()
		{
			// Returns the first URL of the first animation entry without any size matching. That
			// entry's url array must hold at least one element.
			if (horizontalAnimation == null || horizontalAnimation.Length == 0)
			{
				VRLogger.LogError("No poster picture data!!!");
				return string.Empty;
			}

			return horizontalAnimation[0].url[0];
		}

		/// <summary>
		/// 获取竖海报动画
		/// </summary>
		public string GetVerticalAnimation()
		{
			if (verticalAnimation == null || verticalAnimation.Length == 0)
			{
				VRLogger.LogError("No poster picture data!!!");
				return string.Empty;
			}

			return verticalAnimation[0].url[0];
		}

		/// <summary>
		/// 获取加载图海报
		/// </summary>
		public string GetLoadImg(PictureSize pSize)
		{
			return GetPictureItemUrl(loadImg, pSize);
		}

		/// <summary>
		/// Shared lookup for the size-based getters. It picks the first item whose size string
		/// equals the enum's name, so PictureSize.S matches "S", and returns that item's first URL.
		/// Each miss (null or empty array, no matching size, empty url list) logs an error and
		/// returns an empty string rather than null.
		/// </summary>
		public string GetPictureItemUrl(PictureItem[] pictureItemArray, PictureSize pSize)
		{
			if (pictureItemArray == null || pictureItemArray.Length == 0)
			{
				VRLogger.LogError("No poster picture data!!!");
				return string.Empty;
			}

			List<PictureItem> pictureItemList = new List<PictureItem>(pictureItemArray);
			PictureItem pictureItem = pictureItemList.Find((PictureItem item) => { return item.size == pSize.ToString(); });
			if (pictureItem == null)
			{
				VRLogger.LogError("Not find poster url data!!!");
				return string.Empty;
			}

			if (pictureItem.url == null || pictureItem.url.Length == 0)
			{
				VRLogger.LogError("No poster url data!!!");
				return string.Empty;
			}

			return pictureItem.url[0];
		}

		/// <summary>
		/// Returns true whenever tags has at least one element, whatever the first tag's text. Null
		/// or empty tags give false.
		/// </summary>
		public bool HavaTag()
		{
			if (tags != null && tags.Length > 0)
			{
				return !string.IsNullOrEmpty(tags[0].text) || tags.Length > 0;
			}

			return false;
		}
	}

	/// <summary>
	/// 兼容查询结果
	/// </summary>
	[Serializable]
	public class CompatResult {
		/// <summary>
		/// The defaults describe a compatible result: meetMinVersion and compatDevice true,
		/// overHighVersion false.
		/// </summary>
		public bool overHighVersion;    // 应用版本是否超过兼容最大版本.

		public bool meetMinVersion = true;         // 应用版本是否符合兼容结果.

		public string versionCompatMode = "1";// 2.应用兼容版本范围内可正常使用,低于最低版本可见;
		                                  // 1.非兼容版本低于最低兼容版本号不可见;
		                                  // 3.非兼容版本不可见;

		public bool compatDevice = true;              // 设备是否符合兼容性结果.

		/// <summary>
		/// 是否符合兼容策略
		/// </summary>
		/// <returns></returns>
		public bool IsCompat()
		{
			// All three checks must pass. A version above the maximum fails even when the minimum
			// is met and the device matches.
			return meetMinVersion && compatDevice && !overHighVersion;
		}

		/// <summary>
		///  兼容性结果，是否符合兼容策略
		/// </summary>
		/// <returns></returns>
		public bool Canshow()
		{
			//应用版本女符合则判断，非兼容版本可见模式
			if (!meetMinVersion)
			{
				// Below the minimum version, visibility depends only on mode "2"; the device and
				// the maximum are ignored, so mode "1" or "3" hides the item.
				return versionCompatMode == "2";
			}//如果版本符合，则判断版本和设备是否是兼容的

			else
			{
				// At or above the minimum, the item shows only when fully compatible; for example,
				// overHighVersion true hides it whatever the mode.
				return IsCompat();
			}
		}
	}

	[Serializable]
	public class PictureItem {
		/// <summary>
		/// Compared with PictureSize names in Picture.GetPictureItemUrl using string equality, so
		/// it must match the enum member's spelling exactly, case included.
		/// </summary>
		public string size; // 海报高宽类型.

		public string[] url; // 海报URL.
	}
}
