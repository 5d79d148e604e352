/*
 * One step of a preload task. StartPreReqData sends its BaseRequest once, moving the state from
 * NoRequest to Reqesting, and OnPreReqDataCallBack stores the result and sets RequestEnd. If an
 * outer callback is set, the result goes there and the step becomes dirty. Otherwise the inner
 * callback runs and, unless it returns false, the step named by NextReqName is looked up through
 * the owning task and started. Dirty steps drop late replies, and NullPreLoadReqData is what a
 * lookup returns when no live step has the name.
 */
using UnityEngine;
/// <summary>
/// 预请求任务，发请求的和收回调的
/// 使用流程：实例化数据类（两个消息，访问sdk核心层的消息，应用层自己的消息,预请求数据状态管理），并设置应用层消息
/// </summary>
public class PreLoadReqData
{

    /// <summary>
    /// Pairs the raw result string with the call index reported alongside it.
    /// </summary>
    public struct CallBackResult
    {
        private string result;
        private long callIndex;

        public string Result { get => result; set => result = value; }

        public long CallIndex { get => callIndex; set => callIndex = value; }
    }

    //访问结果 属于核心回调消息 结果和index在回调消息管理中
    private CallBackResult callBackResult;

    /// <summary>
    /// 请求名称
    /// </summary>
    private string reqName = string.Empty;

    #region 应用层消息1
    /// <summary>
    /// 如果有其他的地方访问数据，通过这个回调
    /// </summary>
    private RequestCallBackDelegate outerCallBackAction;
    #endregion

    #region 应用层消息2
    /// <summary>
    /// Its bool return decides whether the chain continues; false stops it.
    /// </summary>
    private RequestCallBackBoolDelegate innnerCallBackAction;
    #endregion

    /// <summary>
    /// 预访问数据状态
    /// </summary>
    private PreLoadReqState state;
    //预请求是否脏数据，脏数据就不设置结果了
    protected bool isDirty;

    /// <summary>
    /// 访问index
    /// </summary>
    private long callIndex;
    /// <summary>
    /// 访问请求
    /// </summary>
    private BaseRequest baseReq;
    /// <summary>
    /// 下一个预加载任务
    /// </summary>
    private string nextReqName;
    /// <summary>
    /// 关联的预加载任务
    /// </summary>
    private PreRequestTask preReqTask;

    private const string TAG = "[PreLoadReqData]:";


    /// <summary>
    /// A new step starts in NoRequest, the only state from which StartPreReqData sends.
    /// </summary>
    public PreLoadReqData(string reqName)
    {
        this.reqName = reqName;
        state = PreLoadReqState.NoRequest;
    }

    public PreLoadReqState State
    {
        get { return state; }
        set { state = value; }
    }

    /// <summary>
    /// 设置外部调用该任务时的回掉
    /// </summary>
    public void SetCallBackAction(RequestCallBackDelegate callBack)
    {
        this.outerCallBackAction = callBack;
    }

    /// <summary>
    /// 设置内部调用该任务时的回掉
    /// </summary>
    public void SetInnerCallBackAction(RequestCallBackBoolDelegate callBack)
    {
        this.innnerCallBackAction = callBack;
    }

    /// <summary>
    /// 调用sdk的call方法后会返回一个callIndex
    /// </summary>
    public long CallIndex
    {
        get { return callIndex; }
    }

    public BaseRequest BaseReq { get => baseReq; set => baseReq = value; }

    public string ReqName => reqName;

    /// <summary>
    /// 获取回掉结果
    /// </summary>
    /// <returns></returns>
    public CallBackResult GetCallbackResult()
    {
        return this.callBackResult;
    }

    /// <summary>
    /// 设置task引用
    /// </summary>
    public PreRequestTask PreReqTask { set => preReqTask = value; }

    /// <summary>
    /// 设置下一个task的名字
    /// </summary>
    public string NextReqName { get => nextReqName; set => nextReqName = value; }


    /// <summary>
    /// 设置该数据为脏数据
    /// </summary>
    public void SetDirty()
    {
        // isDirty makes late callbacks return early, and the IsDirty state hides the step from
        // GetPreLoadData.
        isDirty = true;
        state = PreLoadReqState.IsDirty;
    }

    /// <summary>
    /// 预请求获取数据的回调
    /// 设置结果，设置消息index,根据outerCallBackAction看是否通知预加载任务的创建者这是最后一个访问数据的请求，
    /// 然后访问下一个预访问数据
    /// 该方法也可以是子类的回掉，调用父类方法开启下一个预请求数据
    /// </summary>
    /// <param name="callIndex"></param>
    /// <param name="result"></param>
    public virtual void OnPreReqDataCallBack(string result, long callIndex)
    {
        VRLogger.Log(TAG + reqName + " call back，callIndex is " + callIndex);

        // A reply that arrives after the step was cleared or consumed is dropped, so old data
        // never reaches a callback.
        if (isDirty)//过期数据不再使用
        {
            VRLogger.Log(TAG + callIndex + " is out date.");
            return;
        }

        callBackResult = new CallBackResult();
        callBackResult.Result = result;
        callBackResult.CallIndex = callIndex;

        state = PreLoadReqState.RequestEnd;
        // When an outer listener is waiting for this data, it receives the result and the step is
        // marked dirty. No next step is started.
        if (outerCallBackAction != null)
        {
            outerCallBackAction(result, callBackResult.CallIndex);
            SetDirty();//旧数据应该不需要了
        }
        else
        {
            VRLogger.Log("[PreLoadReqData]:OnPreReqDataCallBack，callBackAction is null. ");

            //不是最后一个会返回true
            if (innnerCallBackAction != null && !innnerCallBackAction(result, callBackResult.CallIndex))
            {
                // The inner callback returned false, so the chain ends here. With no inner
                // callback, the preset NextReqName is kept and the chain continues.
                nextReqName = null;
            }

            StartNextPreReqData();
        }
    }

    /// <summary>
    /// 通过预预加载任务开始下一个预访问数据.
    /// </summary>
    protected virtual void StartNextPreReqData()
    {
        // Needs both the owning task and a next name. The name is resolved only now, so a step
        // created during the callback that just ran can be found.
        if (preReqTask == null || string.IsNullOrEmpty(nextReqName))
        {
            VRLogger.Log(TAG + "StartNextPreReqData, next pre request param is error.");
        }
        else
        {
            PreLoadReqData nextPreReqData = preReqTask.GetPreLoadData(nextReqName);
            // The lookup yields a NullAble object when the name is missing or its step is dirty,
            // and that ends the chain.
            if (!(nextPreReqData is NullAble))
            {
                VRLogger.Log(TAG + "StartNextPreReqData, start request next preload request " + nextReqName);
                nextPreReqData.StartPreReqData();
            }
            else
            {
                VRLogger.Log(TAG + "StartNextPreReqData, next request is null.");
            }

        }
    }

    /// <summary>
    /// 开始预加载任务
    /// </summary>
    public virtual void StartPreReqData()
    {
        // Prevents double sending: a step in any state other than NoRequest, dirty included, is
        // not sent again.
        if (baseReq == null)
        {
            VRLogger.Log(TAG + "StartPreReqData, reqTask is null.");
        }
        else if (state == PreLoadReqState.NoRequest)
        {
            state = PreLoadReqState.Reqesting;
            // For SDK-backed requests this is the helper's call index, or -1 when the request has
            // no method name.
            callIndex = baseReq.Request();//发请求
            VRLogger.Log(TAG + "StartPreReqData, preReqName = " + reqName + ", callIndex = " + callIndex);
        }
        else
        {
            VRLogger.Log(TAG + "StartPreReqData, already start preload request data.");
        }
    }

}

/// <summary>
/// 这是反向的，所以应用层要先设置外部回掉**重要
/// </summary>
public class PreLoadReqPlayerCallBackData : PreLoadReqData
{
    private const string TAG = "[PreLoadReqMulCallBackData]:";
    public PreLoadReqPlayerCallBackData(string reqName) : base(reqName)
    {
    }

    /// <summary>
    /// Takes the player callback signature. Apart from logging, it only returns early for dirty
    /// data.
    /// </summary>
    public void OnPreReqDataCallBack(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, object arg2)
    {
        VRLogger.Log(TAG + ReqName + " call back.");

        if (isDirty)//过期数据不再使用
        {
            VRLogger.Log(TAG + ReqName + " is out date.");
            return;
        }
    }

    public override void StartPreReqData()
    {
        // The base call sends GetPlayBackBufferRequest, which initializes the player, and only
        // then is the listener switched to pass messages outward.
        base.StartPreReqData();
        VRLogger.Log("[PreLoadReqMulCallBackData]:StartPreReqData，SetOuterRecvMsg true.");
        //因为是反向的，所以这儿要设置消息回掉
        PluginsTools.PluginsVideoPlayerManager.GetDmpListener().SetOuterRecvMsg();
    }

}

public class NullPreLoadReqData : PreLoadReqData, NullAble
{

    public NullPreLoadReqData(string reqName) : base(reqName)
    {
    }

    /// <summary>
    /// This property hides the base State rather than overriding it. It reports IsDirty only
    /// through a NullPreLoadReqData-typed reference; through a PreLoadReqData reference the base
    /// state, NoRequest, is read.
    /// </summary>
    public PreLoadReqState State
    {
        get { return PreLoadReqState.IsDirty; }
    }
}
