/*
 * Forwards a finished Java event object to the video SDK helper under onPVEvent or
 * onAnalyticsEvent, then disposes it. Callers must not use the object, or the AjObj it came from,
 * after the call.
 */
using UnityEngine;

public class HACaller
{
	public static void CallPVEvent(AndroidJavaObject obj)
	{
		VRLogger.LogDebug("HACaller:CallPVEvent");
		PluginsTools.VideoSDKManager.GetVideoSDKHelper().Call("onPVEvent", obj);
		obj.Dispose();
	}

	public static void CallAnalyticsEvent(AndroidJavaObject obj)
	{
		VRLogger.LogDebug("HACaller:CallAnalyticsEvent");
		PluginsTools.VideoSDKManager.GetVideoSDKHelper().Call("onAnalyticsEvent", obj);
		obj.Dispose();
	}
}
