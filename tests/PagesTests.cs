using System;
using System.IO;
using Xunit;

/// <summary>
/// The pages and notices of the program from its start (example/Player), driven as a user drives
/// them: the column detail page, the filter page, the personal center, and the notices and toasts.
/// </summary>
public class PagesTests
{
    private const string Column = "MyProject/ColumnDetailView/UIRoot/ListRoot/";
    private const string Filter = "MyProject/FilterView/UIRoot/NormalPanel/";
    private const string Featured = "MyProject/EPGView/UIRoot/ListRoot/Mask/Panel_List(Clone)/OnePlusOnePlusTwoPage(Clone)/";
    private const string Center = "MyProject/PersonalCenterView/Canvas/PanelRoot/";
    private const string Notice = "MyProject/NoticeView/Canvas/Bg/";

    [Fact]
    public void ColumnDetailPageOpenedByALaunchPagesOpensAnItemAndGoesBack()
    {
        // IntentManager opens ColumnDetailView; HviColumnViewPresenter fills it, CommonListMgr pages
        // it (swipe, PrePageBtn), a poster opens the play view, back returns to the page, then home.
        string output = Session.Run(Session.Agreed + @"intent {""path"":""/showcolumn"",""columnid"":""col-new""}
            wait 5
            screen
            swipe left
            wait 2
            click " + Column + @"PrePageBtn
            wait 2
            click " + Column + @"PosterPageMgr/PosterCommonList(Clone)/PosterItemHorizontal(Clone)[1]
            wait 5
            screen
            key back
            wait 5
            screen
            key back
            wait 5
            screen");

        Assert.Contains("TitleText: New Releases", Session.Screens(output)[0]);
        Assert.Contains("NameText: Ocean Deep", Session.Screens(output)[0]);
        // Each page shown is reported with its contents: the second page, then the first again.
        int second = output.IndexOf("[sdk] onAnalyticsEvent V013Display {viewType=5, contList=[{\"content\":[\"m-glacier||pos10\",\"m-arena||pos11\"]}]", StringComparison.Ordinal);
        int first = output.IndexOf("[sdk] onAnalyticsEvent V013Display {viewType=5, contList=[{\"content\":[\"m-ocean||pos1\"", Math.Max(second, 0), StringComparison.Ordinal);
        Assert.True(second > 0 && first > second);
        Assert.Contains("MovieName: Summit", Session.Screens(output)[1]);
        Assert.Contains("TitleText: New Releases", Session.Screens(output)[2]);
        Assert.Contains("  EPGView", Session.Screens(output)[3]);
        Assert.DoesNotContain("ColumnDetailView", Session.Screens(output)[3]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void FilterPageNarrowsItsContentByTheChosenConditionsShowsTheEmptyTextAndGoesBack()
    {
        // IntentManager opens FilterView: a condition panel per filter (FilterPanelCondition), the
        // filtered content from the server, the empty panel when nothing matches, back to home.
        string output = Session.Run(Session.Agreed + @"intent {""path"":""/showfilter"",""categoryid"":""1"",""filterid"":""1"",""itemid"":""0""}
            wait 5
            screen
            click " + Filter + @"GridItem/FilterItem(Clone)[0]
            wait 1
            click " + Filter + @"PanelCondition/Condition(Clone)[3]
            wait 3
            screen
            click " + Filter + @"GridItem/FilterItem(Clone)[1]
            wait 1
            click " + Filter + @"PanelCondition/Condition(Clone)[1]
            wait 3
            screen
            key back
            wait 5
            screen");

        Assert.Contains("Title: Movies", Session.Screens(output)[0]);
        Assert.Contains("NameText: Ocean Deep", Session.Screens(output)[0]);
        // Genre "Culture": only Lantern Festival.
        Assert.Contains("Text: Culture", Session.Screens(output)[1]);
        Assert.Contains("NameText: Lantern Fes...", Session.Screens(output)[1]);
        Assert.DoesNotContain("NameText: Ocean Deep", Session.Screens(output)[1]);
        Assert.Contains("[sdk] onAnalyticsEvent V004ChannelFilter {categoryId=1, filterItem=[\"1|103\",\"2|0\",\"3|0\"], contentList=[{\"content\":[\"m-lanterns||pos1\"]}]}", output);
        // And region "Europe": nothing matches.
        Assert.Contains("TipText: No videos match these filters.", Session.Screens(output)[2]);
        Assert.DoesNotContain("NameText:", Session.Screens(output)[2]);
        Assert.Contains("  EPGView", Session.Screens(output)[3]);
        Assert.DoesNotContain("FilterView", Session.Screens(output)[3]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void PersonalCenterListsFavouritesAndHistoryDeletesOnePlaysOneAndClears()
    {
        // Two plays make two history records and the first is added to the favourites
        // (CollectionBtn); PersonalCenterView lists them, edits, deletes the selected record after
        // the notice's OK, plays the one left, and clears the rest.
        string output = Session.Run(Session.Agreed + @"click " + Featured + @"Slot1
            wait 5
            click MyProject/PlayView/2D/VideoPlayManager/VideoPlayManager/VideoPlay/Root/CollectionBtn
            wait 2
            key back
            wait 5
            click " + Featured + @"Slot2
            wait 5
            key back
            wait 5
            click MyProject/EPGView/UIRoot/RightRoot/PersonalCenterBtn(Clone)
            wait 3
            screen
            click " + Center + @"TextButtonGroup/TextButton(Clone)[1]
            wait 3
            click " + Center + @"EditorBtn
            wait 2
            click " + Center + @"ListRoot/Panel_List/PersonalList/PersonalListPage(Clone)/PersonalPosterItem(Clone)[0]
            wait 1
            click " + Center + @"DeleteBtn
            wait 2
            click " + Notice + @"OkBtn
            wait 3
            screen
            click " + Center + @"ListRoot/Panel_List/PersonalList/PersonalListPage(Clone)/PersonalPosterItem(Clone)[0]
            wait 5
            screen
            key back
            wait 5
            click " + Center + @"ClearBtn
            wait 2
            click " + Notice + @"OkBtn
            wait 3
            screen", "VRSDK_ACCOUNT=Ada");

        Assert.Contains("NameText: Ocean Deep", Session.Screens(output)[0]);
        Assert.DoesNotContain("NameText: Summit", Session.Screens(output)[0]);
        // The newest record (Summit) was selected and deleted.
        Assert.Contains("NameText: Ocean Deep", Session.Screens(output)[1]);
        Assert.DoesNotContain("NameText: Summit", Session.Screens(output)[1]);
        Assert.Contains("MovieName: Ocean Deep", Session.Screens(output)[2]);
        Assert.Contains("TipText: No watch history yet.", Session.Screens(output)[3]);
        Assert.DoesNotContain("NameText:", Session.Screens(output)[3]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void NoticesShowLoadingTheTipsOfFailuresTheExitPromptAndToasts()
    {
        // The loading notice while the login call is out (VRSDK_LATENCY), a toast (AccountInfoCtrl
        // for a guest), the exit prompt on back at home: Cancel closes it, OK quits.
        string output = Session.Run(@"wait 20
            click MyProject/UserProtocolView/AgreeBtn
            wait 3
            screen
            wait 10
            screen
            click MyProject/EPGView/UIRoot/RightRoot/AccountInfoItem(Clone)
            wait 0.5
            screen
            wait 1
            key back
            wait 1
            screen
            click " + Notice + @"CancelBtn
            wait 1
            screen
            key back
            wait 1
            click " + Notice + @"OkBtn
            wait 2", "VRSDK_LATENCY=2");

        Assert.Contains("ContentText: Signing in...", Session.Screens(output)[0]);
        Assert.DoesNotContain("NoticeView", Session.Screens(output)[1]);
        Assert.Contains("  EPGView", Session.Screens(output)[1]);
        Assert.Contains("Text: Please sign in on your phone first.", Session.Screens(output)[2]);
        Assert.Contains("ContentText: Exit the app?", Session.Screens(output)[3]);
        Assert.DoesNotContain("NoticeView", Session.Screens(output)[4]);
        Assert.Contains("Quit the application", output.Substring(output.LastIndexOf("> click " + Notice + "OkBtn", StringComparison.Ordinal)));
        Assert.DoesNotContain("Exception", output);

        // A failure: the player's error (the licence server refuses the protected 1080p source of
        // Ocean Deep) through DmpMsgListener.OnError: its code has no tip, so the catch-all shows
        // the code. (A refused play auth is PlayTests' paid VOD.)
        string catalog = Path.Combine(Path.GetTempPath(), "pages-tests-licence-catalog.json");
        string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
        File.WriteAllText(catalog, File.ReadAllText(Path.Combine(root, "stubs", "Android", "catalog.json")).Replace(
            "\"url\": \"http://media.example/m-ocean-1080.m3u8\" }",
            "\"url\": \"http://media.example/m-ocean-1080.m3u8\", \"licenseURL\": \"http://licence.example/m-ocean\" }"));
        output = Session.Run(Session.Agreed + @"click " + Featured + @"Slot1
            wait 5
            screen", "VRSDK_CATALOG=" + catalog);

        Assert.Contains("ContentText: Playback failed. Error code: 1\n", Session.Screens(output)[0]);
        Assert.Contains("Text: Replay", Session.Screens(output)[0]);
        Assert.DoesNotContain("Exception", output);
    }
}
