using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OwnClassesTests
{
    private static void Start()
    {
        Host.Reset();
    }

    // The notice's text after a caller opened it: the project's UIMgr on the main scene's
    // ProjectMgr loads the NoticeView prefab under UICanvas.
    private static string NoticeText(Action open)
    {
        open();
        Host.Run(1f);
        return Host.FindPath("MyProject/NoticeView/Canvas/Bg/ContentText").GetComponent<Text>().text;
    }

    [Fact]
    public void FailureNoticesShowTheTipOfTheCode()
    {
        Start();
        GameObject project = new GameObject("MyProject");
        GameObject mgr = new GameObject("ProjectMgr");
        mgr.transform.SetParent(project.transform);
        mgr.AddComponent<HWTweenEngine>();
        mgr.AddComponent<UIMgr>();
        new GameObject("UICanvas").transform.SetParent(project.transform);
        Host.Run(0.5f);

        // The player's code through DmpMsgListener.OnError; a refused play through Utils.AuthFailedNotice.
        // (The catch-all tips, for codes with none, are seen from the program's start in PagesTests and PlayTests.)
        Assert.Equal("Playback failed. Error code: 10023",
            NoticeText(() => new DmpMsgListener().onMessage(MediaPlayerBase.PlayerCallBack.MSG_ERROR, 100, 0, null)));
        Assert.Equal("This video does not exist.", NoticeText(() => Utils.AuthFailedNotice(2002, 1)));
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
