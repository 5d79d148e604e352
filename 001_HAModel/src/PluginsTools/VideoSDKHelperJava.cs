/*
 * Calls methods on the Java SDK singleton and wraps C# callbacks in VideoSDKCallBackProxy objects
 * appended after the caller's arguments. Init must run first, since every call goes through the
 * static videoSDK that Init sets. Each callback overload draws a new index from
 * VideoSDKCallIndexer, gives it to the proxy and returns it, so the caller can match the later
 * delegate call, which receives the same index, to this request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PluginsTools
{

	internal class VideoSDKHelperJava : IVideoSDKHelper
	{
	    private static AndroidJavaObject videoSDK = null;

	    public void Init()
	    {
	        // Repeat calls do nothing once the instance is cached.
	        if (videoSDK == null)
	        {
	            AndroidJavaClass videoSDKClass = new AndroidJavaClass("com.galvorio.himovie.vrsdk.hvi.VrSdk");
	            videoSDK = videoSDKClass.CallStatic<AndroidJavaObject>("getInstance");
	        }
	    }

	    private static AndroidJavaObject GetVideoSDK()
	    {
	        // Null until Init has run, and calling through it then throws NullReferenceException.
	        return videoSDK;
	    }

	    public long Call(string methodName, System.Action<string, long> callbackAction, params object[] args)
	    {

		    long callIndex = VideoSDKCallIndexer.NewIndex();

		    VideoSDKCallBackProxy videoSDKCallBackProxy =
			    VideoSDKCallBackProxyManager.GetVideoSDKCallBackProxy(callbackAction, callIndex, methodName, args);

		    GetVideoSDK().Call(methodName, CreateJavaArgs(args, videoSDKCallBackProxy));

		    return callIndex;
	    }

		public long Call(string methodName, System.Action<string, long>[] callbackActions, params object[] args)
		{
			// All proxies share one index and are built with isSafe true, so each arms its own
			// timeout; they follow the arguments in the order of callbackActions.
			long callIndex = VideoSDKCallIndexer.NewIndex();
			VideoSDKCallBackProxy[] videoSDKCallBackProxys = new VideoSDKCallBackProxy[callbackActions.Length];
			for (int i = 0; i < callbackActions.Length; i++)
			{
				videoSDKCallBackProxys[i] = VideoSDKCallBackProxyManager.GetVideoSDKCallBackProxy(callbackActions[i], callIndex, methodName, true, args);
			}
			GetVideoSDK().Call(methodName, CreateJavaArgs(args, videoSDKCallBackProxys));
			return callIndex;
		}

		public long Call(string methodName, System.Action<string, long, object> callbackActionWithUserData, object userData, params object[] args)
		{
			long callIndex = VideoSDKCallIndexer.NewIndex();
			VideoSDKCallBackProxy videoSDKCallBackProxy = VideoSDKCallBackProxyManager.GetVideoSDKCallBackProxy(callbackActionWithUserData, callIndex, userData, methodName, args);
			GetVideoSDK().Call(methodName, CreateJavaArgs(args, videoSDKCallBackProxy));
			return callIndex;
		}

		public long Call(string methodName, System.Action<string, long, object> callbackActionWithUserData, object userData, bool isSafe, params object[] args)
	    {
		    long callIndex = VideoSDKCallIndexer.NewIndex();

		    VideoSDKCallBackProxy videoSDKCallBackProxy =
			    VideoSDKCallBackProxyManager.GetVideoSDKCallBackProxy(callbackActionWithUserData, callIndex, userData,
				    methodName, isSafe, args);

		    GetVideoSDK().Call(methodName, CreateJavaArgs(args, videoSDKCallBackProxy));
			return callIndex;

		}

	    public void Call(string methodName, params object[] args)
	    {
	        // No proxy is appended here, so the arguments go to Java exactly as given.
	        GetVideoSDK().Call(methodName, args);
	    }

        public void CallStatic(string methodName, params object[] args)
	    {
	        // Invokes a static Java method through the cached instance object.
	        GetVideoSDK().CallStatic(methodName, args);
	    }

	    private static object[] CreateJavaArgs(object[] args, VideoSDKCallBackProxy videoSDKCallBackProxy)
	    {
	        List<object> listArgs = new List<object>();

	        for (int i = 0; i < args.Length; i++)
	        {
	            listArgs.Add(args[i]);
	        }
	        // The proxy is always the last Java argument. Example: args "id", 3 become "id", 3,
	        // proxy.
	        listArgs.Add(videoSDKCallBackProxy);
	        return listArgs.ToArray();
	    }

		private static object[] CreateJavaArgs(object[] args, VideoSDKCallBackProxy[] videoSDKCallBackProxys)
		{
			List<object> listArgs = new List<object>();

			for (int i = 0; i < args.Length; i++)
			{
				listArgs.Add(args[i]);
			}

			for (int j = 0; j < videoSDKCallBackProxys.Length; j++)
			{
				listArgs.Add(videoSDKCallBackProxys[j]);
			}
			return listArgs.ToArray();
		}

		public T CallSync<T>(string methodName, params object[] args)
        {
	        // Waits for the Java method to return and converts its result to T, using no proxy or
	        // index.
	        return GetVideoSDK().Call<T>(methodName, args);
        }
    }
}
