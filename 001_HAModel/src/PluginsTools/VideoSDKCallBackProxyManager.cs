/*
 * Builds VideoSDKCallBackProxy instances for VideoSDKHelperJava, with one factory overload per
 * proxy constructor. Only the overloads that take isSafe forward it, so only they can produce a
 * proxy whose simulated-result timeout is armed.
 */
using System;
using UnityEngine;

namespace PluginsTools
{
    internal class VideoSDKCallBackProxyManager
    {
	    public static VideoSDKCallBackProxy GetVideoSDKCallBackProxy(Action<string, long> callbackAction, long callIndex, string methodName, object[] args)
	    {
		    return new VideoSDKCallBackProxy(callbackAction, callIndex);
	    }

	    public static VideoSDKCallBackProxy GetVideoSDKCallBackProxy(Action<string, long> callbackAction, long callIndex, string methodName, bool isSafe, object[] args)
	    {
		    // The timeout is armed only when isSafe is true.
		    return new VideoSDKCallBackProxy(callbackAction, callIndex, isSafe);
	    }

	    public static VideoSDKCallBackProxy GetVideoSDKCallBackProxy(Action<string, long, object> callbackActionWithUserData, long callIndex, object userData, string methodName, object[] args)
	    {

		    return new VideoSDKCallBackProxy(callbackActionWithUserData, callIndex, userData);
	    }

	    public static VideoSDKCallBackProxy GetVideoSDKCallBackProxy(Action<string, long, object> callbackActionWithUserData, long callIndex, object userData, string methodName, bool isSafe, object[] args)
	    {
		    return new VideoSDKCallBackProxy(callbackActionWithUserData, callIndex, userData, isSafe);
	    }

    }
}
