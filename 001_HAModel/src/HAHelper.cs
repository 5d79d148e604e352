/*
 * Holds static analytics state shared across screens and builds values the events carry.
 * GetPlaySourceType formats a play-source string from a source kind and its identifiers, and also
 * stores the result as the current value that CurPlaySourceType returns. GetPlaySourceId gives the
 * milliseconds since the Unix epoch as a string. GetEnumObj turns a Java enum class and constant
 * name into the object that event constructors need. The scene instance registers itself as
 * Instance in Awake and runs keyed coroutines, keeping one enumerator per key so that
 * StopMyCoroutine can cancel it later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HAModel;
using LanroVel;
using UnityEngine;

public class HAHelper : MonoBehaviour
{
	public static HAHelper Instance { get; set; }

	private void Awake()
	{
		Instance = this;
	}

	public static bool openViewFromOtherApp;

	public static bool showUserProtocol;

	public static string CurPlaySourceType
	{
		get
		{
			VRLogger.LogDebug("{Info} leaving_playSourceType = " + curPlaySourceType);
			return curPlaySourceType;
		}
	}

	public static string curVolume;

	public static string curScreenDistance;

	public static string curStartTime;

	public static string curVolumeId;

	public static RateButtonType curRateButtonType;

	private static string curPlaySourceType;

	public static string currentHACategoryId;

	public static string sysTimeOnFinish;

	public static long curDuration;

	public static List<RootCategInfo> curColumnList;

	public static List<CatalogBrief> curCategoryList;

	/// <summary>
	/// Created lazily through MyEnumDic. It maps each key to the enumerator most recently started
	/// under it.
	/// </summary>
	private static Dictionary<string, IEnumerator> myEnumDic;

	public static Dictionary<string, IEnumerator> MyEnumDic
	{
		get
		{
			if (myEnumDic == null)
			{
				myEnumDic = new Dictionary<string, IEnumerator>();
			}
			return myEnumDic;
		}
		set
		{
			myEnumDic = value;
		}
	}

	public static void RecordFinishTime()
	{
		// Stores only the local time of day, for example 14:05:09, with no date part.
		sysTimeOnFinish = DateTime.Now.ToString("HH:mm:ss");
		VRLogger.LogDebug("{Info} sysTimeOnFinish = " + sysTimeOnFinish);
	}

	public static void ResetFinishTime()
	{
		sysTimeOnFinish = string.Empty;
	}

	/// <summary>
	/// Maps each rate button to a clarity code, from "1" for Automatic up to "7" for 4K. Any other
	/// value is logged and returns an empty string.
	/// </summary>
	public static string TransClarity(RateButtonType type)
	{
		switch (type)
		{
		case RateButtonType.ButtonAutomatic:
			return "1";
		case RateButtonType.ButtonFluent:
			return "2";
		case RateButtonType.ButtonSD:
			return "3";
		case RateButtonType.ButtonHD:
			return "4";
		case RateButtonType.ButtonSuperD:
			return "5";
		case RateButtonType.Button2K:
			return "6";
		case RateButtonType.Button4K:
			return "7";
		default:
			VRLogger.Log("HA TransClarity error: not found RateButtonType");
			return string.Empty;
		}
	}

	/// <summary>
	/// strArr must hold at least as many entries as the chosen case reads: five for CatalogColumn,
	/// two for Filter and for ThirdParty outside the app's own package, one for DetailRecm,
	/// AutoNext and in-package ThirdParty, and none for History. Fewer entries throw
	/// IndexOutOfRangeException. A null array returns null and leaves curPlaySourceType unchanged,
	/// while calling with no extra arguments passes an empty array instead.
	/// </summary>
	public static string GetPlaySourceType(PlaySource playSource, params string[] strArr)
	{
		string text = null;
		if (strArr == null)
		{
			return null;
		}
		switch (playSource)
		{
		case PlaySource.CatalogColumn:
			text = string.Format("app.catalog@{0}.{1}@{2}.{3}.{4}", strArr[0], strArr[1], strArr[2], strArr[3], strArr[4]);
			break;
		case PlaySource.DetailRecm:
			text = string.Format("app.detail@{0}", strArr[0]);
			break;
		case PlaySource.History:
			text = "app.mycenter";
			break;
		case PlaySource.AutoNext:
			text = string.Format("app.detail@{0}", strArr[0]);
			break;
		case PlaySource.ThirdParty:
			// A null first entry skips this branch and produces "@" followed by the second entry,
			// because string.Format writes a null argument as empty.
			if (strArr[0] != null && strArr[0].StartsWith("com.galvorio.himovie.vr"))
			{
				text = string.Format("app@{0}", strArr[0]);
				break;
			}
			text = string.Format("{0}@{1}", strArr[0], strArr[1]);
			break;
		case PlaySource.Filter:
			text = string.Format("app.catalog.select@{0}@{1}", strArr[0], strArr[1]);
			break;
		}
		// Any PlaySource without a case leaves text null, and that null is still stored as the
		// current play source.
		VRLogger.LogDebug("{Info} playSourceType = " + text);
		curPlaySourceType = text;
		return text;
	}

	/// <summary>
	/// Optional arguments that are left unset format as empty. For example, Vod with columnId 12
	/// and no contentPos gives app.catalog.more.vod@12@. A view type without a case stores null.
	/// </summary>
	public static string GetPlaySourceType(ColumnViewType viewType, string albumId = null, string columnId = null, string contentPos = null, string albumPos = null)
	{
		string text = null;
		switch (viewType)
		{
		case ColumnViewType.Album:
			text = string.Format("app.album@{0}@{1}", albumId, contentPos);
			break;
		case ColumnViewType.ColumnAlbum:
			text = string.Format("app.catalog.more.album@{0}@{1}@{2}@{3}", columnId, albumPos, albumId, contentPos);
			break;
		case ColumnViewType.Vod:
			text = string.Format("app.catalog.more.vod@{0}@{1}", columnId, contentPos);
			break;
		}
		VRLogger.LogDebug("{Info} playSourceType = " + text);
		curPlaySourceType = text;
		return text;
	}

	public static string GetPlaySourceId()
	{
		return GetLongPlaySourceId().ToString();
	}

	public static long GetLongPlaySourceId()
	{
		// Ticks are 100-nanosecond units, so dividing the difference from the Unix epoch by 10000
		// gives milliseconds; one second after the epoch is 10000000 ticks, which becomes 1000.
		long ticks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
		return (DateTime.UtcNow.Ticks - ticks) / 10000;
	}

	/// <summary>
	/// Calls the Java enum's static valueOf, so name must match a constant exactly. The caller owns
	/// the returned object and disposes it, as BaseHAObj.ModifyInfoInMap does.
	/// </summary>
	public static AndroidJavaObject GetEnumObj(string packageName, string name)
	{
		AndroidJavaClass android = new AndroidJavaClass(packageName);
		return android.CallStatic<AndroidJavaObject>("valueOf", new object[1] { name });
	}

	/// <summary>
	/// Must be called on the scene instance, normally HAHelper.Instance, because StartCoroutine
	/// needs a MonoBehaviour. Reusing a key replaces the stored enumerator without stopping the
	/// earlier one, so only the newest can be stopped by that key.
	/// </summary>
	public void StartMyCoroutine(string key, IEnumerator ie)
	{
		if (MyEnumDic.ContainsKey(key))
		{
			MyEnumDic[key] = ie;
		}
		else
		{
			MyEnumDic.Add(key, ie);
		}
		StartCoroutine(ie);
	}

	public void StopMyCoroutine(string key)
	{
		// An unknown key is only logged, and nothing is stopped.
		if (MyEnumDic.ContainsKey(key))
		{
			StopCoroutine(MyEnumDic[key]);
			MyEnumDic.Remove(key);
			VRLogger.Log("HA: StopMyCoroutine remove key: " + key);
		}
		else
		{
			VRLogger.Log("HA: StopMyCoroutine not found key: " + key);
		}
	}
}
