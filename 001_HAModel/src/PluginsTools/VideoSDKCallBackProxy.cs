/*
 * Receives one result through the Java SDK callback interface and passes it, with its call index,
 * to a C# delegate queued with Loom.QueueOnMainThread. In safe mode a timeout is armed at
 * construction that later feeds a simulated retCode -999 result. A lock and callbackType make the
 * first of the real and simulated results win, and the later one is dropped.
 */
using System;
using UnityEngine;

namespace PluginsTools{
	public class VideoSDKCallBackProxy : AndroidJavaProxy
	{

	    /// <summary>
	    /// Simulated reply used by the timeout, the JSON text {"retCode":-999}.
	    /// </summary>
	    private readonly string simulateResult = "{\"retCode\":" + (-999) + "}";
	    private Action<string, long> callbackAction; 
	    private Action<string, long, object> callbackActionWithUserData;

	    private object userData;

	    private long callIndex;
	    private string result;
		private readonly object locker = new object();
	    /// <summary>
	    /// Wait handed to Loom before the simulated result is produced.
	    /// </summary>
	    private const float TIME = 45f;

	    private CallbackType callbackType;
	    private const string TAG = "VideoSDKCallBackProxy ";

	    public VideoSDKCallBackProxy(Action<string, long> callbackAction, long callIndex)
	        : base("com.galvorio.himovie.vrsdk.hvi.callback.interfaces.VrSdkCallback")
	    {
	        this.callbackAction = callbackAction;
	        this.callIndex = callIndex;
	    }

	    public VideoSDKCallBackProxy(Action<string, long> callbackAction, long callIndex, bool isSafe)
	        : base("com.galvorio.himovie.vrsdk.hvi.callback.interfaces.VrSdkCallback")
	    {
	        this.callbackAction = callbackAction;
	        this.callIndex = callIndex;
	        // Only the isSafe overloads arm the timeout; the other constructors never produce a
	        // simulated result.
	        if (isSafe)
	        {
	            StartCountTime();
	        }
	    }

	    public VideoSDKCallBackProxy(Action<string, long, object> callbackActionWithUserData, long callIndex,
	        object userData)
	        : base("com.galvorio.himovie.vrsdk.hvi.callback.interfaces.VrSdkCallback")
	    {
	        this.callbackActionWithUserData = callbackActionWithUserData;
	        this.callIndex = callIndex;
	        this.userData = userData;

	    }

	    public VideoSDKCallBackProxy(Action<string, long, object> callbackActionWithUserData, long callIndex,
	        object userData, bool isSafe)
	        : base("com.galvorio.himovie.vrsdk.hvi.callback.interfaces.VrSdkCallback")
	    {
	        this.callbackActionWithUserData = callbackActionWithUserData;
	        this.callIndex = callIndex;
	        this.userData = userData;
	        if (isSafe)
	        {
	            StartCountTime();
	        }
	    }

	    public virtual void onResult(string result)
	    {
			// onResult is entered from the Java side and MyResult from the Loom timeout, so the
			// lock makes their checks and writes of callbackType and result atomic with each
			// other. Once the simulated result has been taken, a late real one is ignored.
			lock (locker)
			{
				if (callbackType == CallbackType.FromSimulate)
				{
					return;
				}
				callbackType = CallbackType.FromServer;
				this.result = result;
				Loom.QueueOnMainThread(CallBack);
			}
	    }

		public virtual void MyResult(string result)
		{
			lock (locker)
			{
				// A real result already delivered makes the timeout a no-op; otherwise the
				// simulated reply is logged as an error and delivered.
				if (callbackType == CallbackType.FromServer)
				{
					return;
				}
				Debug.LogError("VideoSDKCallBackProxy server no callBack! CallIndex: " + callIndex);
				callbackType = CallbackType.FromSimulate;
				this.result = result;
				Loom.QueueOnMainThread(CallBack);
			}
		}

		private void StartCountTime()
	    {
			Loom.QueueOnMainThread(() =>
	        {
	            MyResult(simulateResult);
	        }, TIME);
	    }

	    private void CallBack()
	    {
	        // Each constructor sets only one of the two delegates, so one branch runs; the log
	        // lines fire only when both are null.
	        if (callbackAction != null)
	        {
	            callbackAction(result, callIndex); //回调函数
	        }
	        else if (callbackActionWithUserData == null)
	        {
	            VRLogger.Log("VideoSDKCallBackProxy callbackAction is null");
	        }

	        if (callbackActionWithUserData != null)
	        {
	            callbackActionWithUserData(result, callIndex, userData);
	        }
	        else if (callbackAction == null)
	        {
	            VRLogger.Log("VideoSDKCallBackProxy callbackActionWithUserData is null");
	            VRLogger.Log("VideoSDKCallBackProxy callIndex: " + callIndex);
	        }
	    }
	}
}
