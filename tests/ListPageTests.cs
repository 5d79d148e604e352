using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ListPageTests
{
    // A list as the column pages build it: CommonListMgr over two PosterCommonListPages of 9 items.
    // Page turns are tweens, which move through HWTweenEngine on the curve of AnimCurve on ProjectMgr
    // (there only to be found: disabled, it does not start the app).
    private static CommonListMgr Start()
    {
        Host.Reset();
        GameObject project = new GameObject("ProjectMgr");
        project.AddComponent<AnimCurve>();
        project.AddComponent<AllAnimCurves>().animCurveE = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        project.AddComponent<HWTweenEngine>();
        project.AddComponent<ProjectMgr>().enabled = false;
        new GameObject("Input").AddComponent<VRControllerInputModule>();

        GameObject item = new GameObject("Item");
        // Item and page stay inactive so they serve as templates only.
        item.SetActive(false);
        item.AddComponent<PageItem>();
        GameObject page = new GameObject("Page");
        page.SetActive(false);
        GameObject list = new GameObject("List");
        list.SetActive(false);
        // The list is inactive while its fields are set, so its own start-up only runs at
        // SetActive(true) and sees them all.
        CommonListMgr mgr = list.AddComponent<CommonListMgr>();
        mgr.commonPosterListPrefab = page.AddComponent<PosterCommonListPage>();
        mgr.commonPosterPrefab = item;
        mgr.leftPageChangeBtn = Button("Left");
        mgr.rightPageChangeBtn = Button("Right");
        list.SetActive(true);
        return mgr;
    }

    private static PageChangeBtn Button(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Image>();
        return go.AddComponent<PageChangeBtn>();
    }

    private static List<PageItemData> Datas(int from, int count)
    {
        return Enumerable.Range(from, count).Select(i => new PageItemData("v" + i)).ToList();
    }

    private static string Page(int from)
    {
        return string.Join(",", Enumerable.Range(from, 9).Select(i => "v" + i));
    }

    private static string Shown(CommonListMgr mgr)
    {
        // A slot without data shows as "-", so an empty slot still changes the string.
        return string.Join(",", mgr.GetCurDispItems().Select(item => item.Data == null ? "-" : item.Data.ItemData));
    }

    private static void Turn(System.Action turn)
    {
        turn();
        // 0.6 s of frames lets the page-turn tween finish before the page is read.
        Host.Run(0.6f);
    }

    [Fact]
    public void PagingForwardAndBackShowsEachPagesData()
    {
        CommonListMgr mgr = Start();
        // 39 items make pages at 0, 9, 18 and 27, so three turns forward stay within the data.
        mgr.SetPageListData(Datas(0, 39), 39);

        List<string> got = new List<string> { Shown(mgr) };
        for (int i = 0; i < 3; i++)
        {
            Turn(mgr.GotoNextPage);
            got.Add(Shown(mgr));
        }
        for (int i = 0; i < 3; i++)
        {
            Turn(mgr.GotoPreviousPage);
            got.Add(Shown(mgr));
        }

        Assert.Equal(new[] { 0, 9, 18, 27, 18, 9, 0 }.Select(Page), got);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RunningShortOfDataAsksForMoreAndTheReplyFillsTheComingPage()
    {
        CommonListMgr mgr = Start();
        int requests = 0;
        mgr.ReqNextPageDataAction = () => requests++;
        // 21 items and no total: two full pages and three items of a third.
        mgr.SetPageListData(Datas(0, 21));

        Turn(mgr.GotoNextPage);
        Assert.Equal(1, requests);
        mgr.AddPageData(Datas(21, 9), true);
        // Less than two pages loaded past the one turned to: the scroll page itself asks.
        Turn(mgr.GotoNextPage);
        Assert.Equal(2, requests);
        mgr.AddPageData(Datas(30, 9), true);
        Turn(mgr.GotoNextPage);

        // Page 27 is v27 to v35, so it spans the first reply (v21 to v29) and the second (v30 to
        // v38).
        Assert.Equal(Page(27), Shown(mgr));
        Assert.Empty(Host.Exceptions);
    }
}
