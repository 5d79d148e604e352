/*
 * Receives media player callbacks, wraps each one with its arguments as a closure, and keeps the
 * closures in a locked FIFO queue. Normally every onMessage call enqueues one closure and
 * immediately dequeues the oldest, handing it to Loom.QueueOnMainThread. After SetOuterRecvMsg,
 * callbacks only accumulate until ReStartOnMessage drains them in arrival order and resumes
 * immediate posting. ResetListener discards anything pending. On the main thread, the private
 * OnMessage switch routes each message ID to a handler that logs it, dispatches EventDispatcher
 * events and drives the loading indicator, the PlayView size fields and the error notice.
 */
using System;
using UnityEngine;

public class DmpMsgListener : DmpMsgListenerBase
{
    /// <summary>
    /// Holds only the most recently dequeued closure while it is handed to Loom.
    /// </summary>
    private System.Action action;

    /// <summary>
    /// While true, incoming callbacks are queued but not posted.
    /// </summary>
    private bool outerReceiveMsg = false;

    private const string TAG = "[DmpMsgListener]:";

    private System.Collections.Generic.Queue<System.Action> playerCallBackQueue = new System.Collections.Generic.Queue<System.Action>();

    /// <summary>
    /// Each call adds one entry and removes at most one, so closures leave the queue in the order
    /// they arrived.
    /// </summary>
    public override void onMessage(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, object arg2)
    {
        lock (playerCallBackQueue)
        {
            // The closure captures the callback arguments so they reach the handler unchanged when
            // it runs later.
            playerCallBackQueue.Enqueue(() => OnMessage(msgID, arg0, arg1, arg2));
        }
        if (outerReceiveMsg)
            return;
        OnMessage();
    }

    private void OnMessage()
    {
		lock (playerCallBackQueue)
		{
			if (playerCallBackQueue.Count > 0)
			{
				action = playerCallBackQueue.Dequeue();
				Loom.QueueOnMainThread(action);
			}
		}
    }

    /// <summary>
    /// Every handled message except the buffering update is logged first, and errors go to
    /// LogError. Message IDs not listed here are ignored.
    /// </summary>
    private void OnMessage(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, object arg2)
    {
        switch (msgID)
        {
            case MediaPlayerBase.PlayerCallBack.MSG_PREPARED:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                OnPrepare();
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_STARTPLAYING:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                OnStartPlaying();
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_COMPLETION:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                OnCompletion();
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_BUFFERINGUPDATE:
                OnBufferingUpdate(arg0);
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_VIDEOSIZECHANGED:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                OnVideoSizeChanged(arg0, arg1);
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_ERROR:
                VRLogger.LogError(LogMessage(msgID, arg0, arg1, arg2));
                OnError(arg0);
                break;
            case MediaPlayerBase.PlayerCallBack.MSG_OnEndSeek:
                VRLogger.Log(LogMessage(msgID, arg0, arg1, arg2));
                OnEndSeek();
                break;
            default:
                break;
        }
    }

    public void SetOuterRecvMsg()
    {
        outerReceiveMsg = true;
    }

    public void ReStartOnMessage()
    {
        VRLogger.Log(TAG + "ReStartOnMessage.");
        // Posts queued closures oldest first, then clears the hold flag so later callbacks are
        // posted immediately again.
        while (playerCallBackQueue.Count > 0)
        {
            VRLogger.Log(TAG + "ReStartOnMessage, playerCallBack count is  " + playerCallBackQueue.Count);
            OnMessage();
        }

        outerReceiveMsg = false;
        VRLogger.Log(TAG + "ReStartOnMessage, playerCallBackQueue is empty.");
    }

    private void DealWithErrorId()
    {
		EventDispatcher.Instance.DispatchEvent(MyEventType.ViewSwitch, 
												new ViewPiarEventParam
												(AllView.PlayView, 
												 AllView.PlayView));//修改参数为当前场景防止会退出至首页BUG出现
    }

    private void RetrunToPrevious()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.ReturnToPrevious);
    }

	private void OnPrepare()
    {
		VRLogger.LogDebug("OnPrepare enter");
		//index 0是开始发送进入播放界面
		PluginsTools.PluginsVideoPlayerManager.OnPlay();
		VRLogger.LogDebug("OnPrepare enter 1");
		PluginsTools.PluginsVideoPlayerManager.SaveHeightOver720();
		VRLogger.LogDebug("OnPrepare enter 2");
		// These events are dispatched after the plugin calls, in a fixed order: prepared, KBps,
		// audio init, then cache init.
		EventDispatcher.Instance.DispatchEvent(MyEventType.OnPrepared);
		EventDispatcher.Instance.DispatchEvent(MyEventType.GetKBps);
		EventDispatcher.Instance.DispatchEvent(MyEventType.SWSAudioInit);
		EventDispatcher.Instance.DispatchEvent(MyEventType.InitialCache);
		VRLogger.LogDebug("OnPrepare enter 3");
    }

    private void OnStartPlaying()
    {
		VRLogger.LogDebug("OnStartPlaying enter");
		EventDispatcher.Instance.DispatchEvent(MyEventType.StartPlaying);
		EventDispatcher.Instance.DispatchEvent(MyEventType.Recover);
	}

    private void OnCompletion()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.COMPLETION);
    }

    private void OnBufferingUpdate(int time)
    {
        // A value of 100 or more counts as fully buffered. For example, 100 hides the loading
        // indicator and reports CatonRecovery, while 57 shows it and reports CatonHappen.
        if (time >= 100)
        {
            VRLogger.Log(TAG + "OnBufferingUpdate, buffer over.");
            LoadingManager.Instance.HideLoading();
            EventDispatcher.Instance.DispatchEvent(MyEventType.HideDownLoadSpeed);
            EventDispatcher.Instance.DispatchEvent(MyEventType.CatonRecovery);
		}
        else
        {
			VRLogger.Log(TAG + "OnBufferingUpdate, buffer doing.");
			LoadingManager.Instance.ShowLoading();
			EventDispatcher.Instance.DispatchEvent(MyEventType.CatonHappen);
            EventDispatcher.Instance.DispatchEvent(MyEventType.ShowDownLoadSpeed);
        }
    }

    // 保存播放视频的原始尺寸
    private void OnVideoSizeChanged(int arg0, int arg1)
    {
		// A zero width or height is ignored. A real size is stored on PlayView and sets
		// onPlayVideo, which lets IntelligenceLightManager start its idle timer.
		if (arg0 != 0 && arg1 != 0)
		{
			//保存原始视频分辨率 以便更新直播的分辨率
			((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).LocalVideoWide = arg0;
			((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).LocalVideoHigh = arg1;
			IntelligenceLightManager.instance.onPlayVideo = true;
			// The screen-type event is only sent for non-360 playback.
			if (!((PlayView)UIMgr.Instance.GetViewBaseObj(AllView.PlayView)).GetIsPlay360())//4.3需求不需要显示清晰度
				EventDispatcher.Instance.DispatchEvent(MyEventType.TVSetScreenType);
		}
	}

    private void OnError(int arg0)
    {
		// The numeric error code is looked up by its string form.
		string errMsg = ErrorCodes.Instance.GetDmpPlayerError(arg0.ToString());
		// Replay switches to the current PlayView; Exit returns to the previous view.
		NoticeParams np = new NoticeParams("PlayFailed", errMsg, DealWithErrorId, RetrunToPrevious,
										   okBtnTextCode: "Replay", cancelBtnTextCode: "Exit");
		// The notice view opens before the error events go out; its Replay button calls
		// DealWithErrorId and its Exit button calls RetrunToPrevious.
		UIMgr.Instance.OpenView(AllView.NoticeView, np);

		EventDispatcher.Instance.DispatchEvent(MyEventType.OnError);
		//上报播放异常
		PluginsTools.PluginsVideoPlayerManager.OnError();
		EventDispatcher.Instance.DispatchEvent(MyEventType.HideDownLoadSpeed);
		EventDispatcher.Instance.DispatchEvent(MyEventType.PlayAbnormal);
	}

    private void OnEndSeek()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.OnEndSeek);
    }

    public void ResetListener()
    {
        // Clearing happens under the same lock used by onMessage, so pending callbacks are dropped
        // rather than delivered.
        lock (playerCallBackQueue)
        {
            outerReceiveMsg = false;
            playerCallBackQueue.Clear();
            VRLogger.Log(TAG + "ResetListener, playerCallBackQueue count is " + playerCallBackQueue.Count);
        }
    }
}
