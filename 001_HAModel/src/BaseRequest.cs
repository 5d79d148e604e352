/*
 * Base for SDK requests. A subclass picks an SDK method name and appends that call's arguments to
 * requestDatas. Request then passes the name, the callback and the arguments as an array to the
 * shared video SDK helper, and returns the call index the helper gives back.
 */
using PluginsTools;
using System;
using System.Collections.Generic;

/// <summary>
/// 请求的父类
/// </summary>
public abstract class BaseRequest : IBaseRequest
{

    protected System.Action<string, long> callBackAction;

    //客户端请求参数的key
    private readonly string callMethodName = string.Empty;

    protected List<object> requestDatas = new List<object>();

    /// <summary>
    /// Static, so the helper is fetched once and shared by every request subclass.
    /// </summary>
    protected static IVideoSDKHelper videoSDKHelper = VideoSDKManager.GetVideoSDKHelper();

    public BaseRequest(string reqName)
    {
        callMethodName = reqName;
    }

    public BaseRequest(string reqName, System.Action<string, long> callBack)
    {
        VRLogger.Log("[BaseRequest]: reqName = " + reqName);
        callMethodName = reqName;
        callBackAction = callBack;
    }

    public virtual long Request()
    {
        // An empty method name returns -1 without calling the SDK. A request built with the
        // one-argument constructor sends a null callback.
        if (string.IsNullOrEmpty(callMethodName))
        {
            VRLogger.Log("[BaseRequest]:callMethod is null.");
            return -1;
        }
        return videoSDKHelper.Call(callMethodName, callBackAction, requestDatas.ToArray());
    }
}
