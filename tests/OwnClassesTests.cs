using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class OwnClassesTests
{
    private static void Start()
    {
        Host.Reset();
    }

    // The notice of DmpMsgListener.OnError: the player's code through the tips, after the PlayFailed text.
    private static string PlayFailed(int code)
    {
        string tip = ErrorCodes.Instance.GetDmpPlayerError(code.ToString());
        return new NoticeParams("PlayFailed", tip, () => { }, () => { }, okBtnTextCode: "Replay", cancelBtnTextCode: "Exit").content;
    }

    // The notice of Utils.AuthFailedNotice: the server's code to a tip, which is no text key and so shown as given.
    private static string AuthFailed(int code)
    {
        string tip = ErrorCodes.Instance.GetAuthenticateOrPlayErrors(code.ToString(), 1);
        return new NoticeParams(tip, "OK", () => { }, null, 20, null, false).content;
    }

    [Fact]
    public void FailureNoticesShowTheTipOfTheCodeOrTheCatchAllOne()
    {
        Start();
        Assert.Equal("Playback failed. Error code: 10023", PlayFailed(100));
        // The player's catch-all "-1" entry has no tip: the code itself is shown.
        Assert.Equal("Playback failed. Error code: 777", PlayFailed(777));
        Assert.Equal("This video does not exist.", AuthFailed(2002));
        Assert.Equal("Playback is not authorized. Please try again later.", AuthFailed(9999));
    }

    [Fact]
    public void PlayerMessagesFromItsThreadReachTheAppInTheNextFrameInOrder()
    {
        Start();
        List<MyEventType> got = new List<MyEventType>();
        EventDelegate completion = e => got.Add(MyEventType.COMPLETION);
        EventDelegate endSeek = e => got.Add(MyEventType.OnEndSeek);
        EventDispatcher.Instance.AddEventListener(MyEventType.COMPLETION, completion);
        EventDispatcher.Instance.AddEventListener(MyEventType.OnEndSeek, endSeek);

        // The queue is made on the main thread by its first use there (an SDK answer), as in the program.
        Loom.QueueOnMainThread(() => { });
        Host.Step();
        DmpMsgListener listener = new DmpMsgListener();
        Task.Run(() =>
        {
            listener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_COMPLETION, 0, 0, null);
            listener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_OnEndSeek, 0, 0, null);
        }).Wait();
        List<MyEventType> beforeFrame = new List<MyEventType>(got);
        Host.Step();
        EventDispatcher.Instance.RemoveEventListener(MyEventType.COMPLETION, completion);
        EventDispatcher.Instance.RemoveEventListener(MyEventType.OnEndSeek, endSeek);

        Assert.Empty(beforeFrame);
        Assert.Equal(new[] { MyEventType.COMPLETION, MyEventType.OnEndSeek }, got);
        Assert.Empty(Host.Exceptions);
    }
}
