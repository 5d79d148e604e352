using System.Collections.Generic;
using Android;
using UnityEngine;
using Xunit;

// The app's requests to the video server (the Java side), made through the first commit's models
// and presenters as the EPG makes them.
public class VideoServerTests
{
    private static void Start()
    {
        Host.Reset();
        AndroidHost.Reset();
        EPGCacheManager.categoryInfoDic.Clear();
        PluginsTools.VideoSDKManager.Init();
    }

    /// <summary>Listens to one event while the action runs and the frames after it pass.</summary>
    private static List<IEventParams> Heard(MyEventType type, System.Action action)
    {
        List<IEventParams> heard = new List<IEventParams>();
        EventDelegate listener = ie => heard.Add(ie);
        EventDispatcher.Instance.AddEventListener(type, listener);
        try
        {
            action();
            Host.Run(0.2f);
        }
        finally
        {
            EventDispatcher.Instance.RemoveEventListener(type, listener);
        }
        return heard;
    }

    [Fact]
    public void CategoryInfoIsParsedFromTheServerAndThenServedFromTheLocalCache()
    {
        Start();
        HviEPGModel model = new HviEPGModel();
        IHviEPGModel epg = model;
        long callIndex = 0;

        List<IEventParams> ok = Heard(MyEventType.GetRootCategoryInfo,
            () => callIndex = epg.GetRootCategInfo("movies", 5, DataFromKeys.From_Network));

        Assert.Equal(new[] { callIndex }, ok.ConvertAll(ie => ((LongEventParam)ie).value));
        LanroVel.Catalog catalog = epg.RootCategoryInfo.catalog;
        Assert.Equal("Movies", catalog.catalogName);
        Assert.Equal(new[] { "col-docs", "col-action", "col-360" }, System.Array.ConvertAll(catalog.columnList, c => c.columnId));
        Assert.Equal("Documentaries", catalog.columnList[0].columnName);
        Assert.Equal("m-ocean", catalog.columnList[0].content[0].vod.vodId);

        // The next visit of the category (as AlvoviaEPGViewPresenter makes it) is answered from the
        // cache that the network answer filled.
        HviEPGModel revisit = new HviEPGModel();
        ((IHviEPGModel)revisit).GetRootCategInfo("movies", 5, DataFromKeys.From_LocalCache);
        Assert.True(revisit.HasLocalCache);
        Assert.Equal("Movies", ((IHviEPGModel)revisit).RootCategoryInfo.catalog.catalogName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnUnknownCategoryReachesTheFailureEventWithItsCodeAndItsId()
    {
        Start();
        IHviEPGModel epg = new HviEPGModel();

        List<IEventParams> failed = Heard(MyEventType.GetRootCategoryInfoFailed,
            () => epg.GetRootCategInfo("gone", 5, DataFromKeys.From_Network));

        LanroVel.RootCategoryInfo info = (LanroVel.RootCategoryInfo)((ObjectEventParam)Assert.Single(failed)).value;
        Assert.Equal(AlvoviaEPGViewPresenter.COLUMN_NOT_EXIST, Utils.GetErrorCode(info));
        Assert.Equal("gone", info.catalog.catalogId);
        Assert.False(EPGCacheManager.HasCache("gone"));
        Assert.Empty(Host.Exceptions);
    }
}
