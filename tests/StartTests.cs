using Xunit;

// The jobs of start-up, the home page, the agreement and permission notices, launches from other
// apps, controller input and the upgrade check, each driven from the program's start (the host
// example) as a user does, through the first commit's own code on the stand-ins.
public class StartTests
{
    /// <summary>Each text appears in the output after the one before it.</summary>
    private static void InOrder(string output, params string[] texts)
    {
        int at = -1;
        foreach (string text in texts)
        {
            int next = output.IndexOf(text, at + 1);
            Assert.True(next > at, "\"" + text + "\" missing or out of order");
            at = next;
        }
    }

    [Fact]
    public void StartUpPlaysTheLogoThenTheLoadingLoopChecksTheAgreementLogsInAsAGuestAndOpensTheHomePage()
    {
        // WelcomeSceneMgr: the logo (a 2 s clip), then the loading loop until the main scene shows;
        // ProjectMgr: the agreement check (UserProtocolMgr), then LoginManager's login, then EPGView.
        string output = Session.Run(@"wait 1
            screen
            " + Session.Agreed + "screen", "VRSDK_CLIP_SECONDS=2");
        string[] screens = Session.Screens(output);

        Assert.Contains("WelcomeScreen16_9_HW", screens[0]);
        InOrder(output, "path:WelcomeVideo_Logo.mp4", "path:WelcomeVideo_Loading.mp4", "[SceneMgr]:start show scene",
            "OnEnterView UserProtocolView", "[sdk] updateAgreement {agreed=True}", "[LoginManager]:OnLoginSuccess",
            "OnEnterView EPGView");
        Assert.Contains("Name: Featured", screens[1]);
        Assert.Contains("NotLoginText: Not signed in", screens[1]);
        Assert.DoesNotContain("WelcomeScreen16_9_HW", screens[1]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void HomePageShowsTheAccountPagesColumnsRecommendationsCategoriesAndTheHistoryPanel()
    {
        // AlvoviaEPGViewPresenter/EPGView: the account signed in on the device, the poster pages of
        // "New Releases" (next, previous), a played title in the history panel, the recommended
        // column ("Guess You Like": getRecmVodList), then another category and its columns.
        string output = Session.Run(Session.Agreed + @"screen
            click MyProject/EPGView/UIRoot/ListRoot/NextPageBtn
            wait 3
            click MyProject/EPGView/UIRoot/ListRoot/PrePageBtn
            wait 3
            click MyProject/EPGView/UIRoot/ListRoot/Mask/Panel_List(Clone)/OnePlusOnePlusTwoPage(Clone)/Slot1
            wait 5
            key back
            wait 5
            click MyProject/EPGView/UIRoot/Panel_ LeftColumn(Clone)/ColumnItem(Clone)[1]
            wait 3
            screen
            click MyProject/EPGView/UIRoot/Panel_ Catalog(Clone)/ChannelItem(Clone)[1]
            wait 5
            screen", "VRSDK_ACCOUNT=Alice");
        string[] screens = Session.Screens(output);

        InOrder(screens[0], "Name: Featured", "Name: Movies", "Name: Series", "Name: New Releases", "Name: Guess You Like");
        Assert.Contains("NameText: Alice", screens[0]);
        Assert.Contains("NotHaveHistoryText: No watch history", screens[0]);
        // The SDK is told which posters each page shows: the second page from the 10th, then the first again.
        InOrder(output, "\"m-nightcity||pos10\"", "\"ad-starfall||pos1\"");
        InOrder(screens[1], "HistoryPanel(Clone)", "Title: Ocean Deep", "Process: Watched");
        Assert.Contains("NameText: Wild Paths", screens[1]);
        Assert.Contains("GetRecmVodList", output);
        InOrder(screens[2], "NameText: Ocean Deep", "NameText: Reef 360", "Name: Documentaries");
        Assert.DoesNotContain("Name: New Releases", screens[2]);
        Assert.DoesNotContain("Exception", output);

        // A server with a single category: the category bar (AutoFitItemSizeListPage) still shows it.
        output = Session.Run(Session.Agreed + "screen", Session.Catalog(c =>
        {
            c["categories"].AsArray().RemoveAt(2);
            c["categories"].AsArray().RemoveAt(1);
        }));
        InOrder(Session.Screens(output)[0], "Panel_ Catalog(Clone)", "Name: Featured");
    }

    [Fact]
    public void TheAgreementShowsItsNoticeAndEachButtonsTextAgreeGoesOnAndCancelQuits()
    {
        // UserProtocolView: the notice, the user agreement and privacy texts; UserProtocolMgr.AccedeProtocol.
        string output = Session.Run(@"wait 20
            screen
            click MyProject/UserProtocolView/UserAgreementBtn
            wait 2
            screen
            click MyProject/UserProtocolView/PrivacyPolicyBtn
            wait 2
            screen
            click MyProject/UserProtocolView/AgreeBtn
            wait 10
            screen");
        string[] screens = Session.Screens(output);

        Assert.Contains("Text: Welcome to the VR video app.", screens[0]);
        Assert.Contains("Text: User Agreement", screens[1]);
        Assert.Contains("Text: Privacy Policy", screens[2]);
        InOrder(output, "[sdk] updateAgreement {agreed=True}", "OnEnterView EPGView");
        Assert.DoesNotContain("UserProtocolView", screens[3]);
        Assert.DoesNotContain("Exception", output);

        // Cancel on the first signing quits at once: nothing is agreed, no login, the next command is never read.
        output = Session.Run(@"wait 20
            click MyProject/UserProtocolView/CancelBtn
            wait 5
            screen");

        Assert.Contains("first sign protocol refuse", output);
        Assert.DoesNotContain("> screen", output);
        Assert.DoesNotContain("updateAgreement", output);
        Assert.DoesNotContain("loginAuto", output);

        // ProjectMgr.OnApplicationPause: a resume before agreeing leaves the start's check to open
        // the home page; once logged in, a resume checks the agreement again.
        output = Session.Run(@"wait 20
            pause
            resume
            click MyProject/UserProtocolView/AgreeBtn
            wait 10
            pause
            resume
            wait 3");

        Assert.Contains("OnEnterView EPGView", output);
        Assert.Contains("check protocol already.", output.Substring(output.LastIndexOf("> resume")));
    }

    [Fact]
    public void ARefusedPermissionShowsTheAuthorityNoticePhoneStopsTheAppStorageGoesOnToTheLocalList()
    {
        // UserAuthorityMgr.OpenPhoneNotice after the agreement: no login; OK quits (AppQuitOrBackstage).
        string output = Session.Run(Session.Agreed + @"screen
            click MyProject/UserAuthorityView/Image/Btn
            wait 2
            screen", "VRSDK_DENIED=phone");

        Assert.Contains("ContentText: The app needs the phone permission", Session.Screens(output)[0]);
        Assert.DoesNotContain("loginAuto", output);
        Assert.Contains("[sdk] onAnalyticsEvent V038Exit {}", output);
        Assert.Single(Session.Screens(output));

        // OpenStorageNotice from the "Local videos" column; OK goes on to the list.
        output = Session.Run(Session.Agreed + @"click MyProject/EPGView/UIRoot/Panel_ LeftColumn(Clone)/ColumnItem(Clone)[3]
            wait 3
            screen
            click MyProject/UserAuthorityView/Image/Btn
            wait 3
            screen", "VRSDK_DENIED=storage");
        string[] screens = Session.Screens(output);

        Assert.Contains("ContentText: The app needs the storage permission", screens[0]);
        Assert.DoesNotContain("UserAuthorityView", screens[1]);
        Assert.Contains("TipText: No local videos.", screens[1]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void EachIntentPathOpensItsPageAtStartAndNeedbackQuitsOnBack()
    {
        // A start intent (VRSDK_INTENT): WelcomeSceneMgr skips the video; after the agreement
        // ProjectMgr.StartUpApp hands it to IntentManager.ShowUIByIntent, which opens each path's view.
        string[,] paths =
        {
            { "\"path\":\"/showextvod\",\"vodid\":\"m-ocean\"", "MovieName: Ocean Deep", "toPath=1" },
            { "\"path\":\"/showpage\",\"pageid\":\"series\"", "Name: All Series", "toPath=2" },
            { "\"path\":\"/showcolumn\",\"columnid\":\"col-new\"", "TitleText: New Releases", "toPath=3" },
            { "\"path\":\"/showextalbum\",\"albumid\":\"al-blue\"", "TitleText: Blue Planet", "toPath=4" },
            { "\"path\":\"/showcollect\"", "TipText: No favourites yet.", "toPath=5" },
            { "\"path\":\"/showhistory\"", "TipText: No watch history yet.", "toPath=6" },
            { "\"path\":\"/showfilter\",\"categoryid\":\"1\",\"filterid\":\"1\",\"itemid\":\"0\"", "Title: Movies", "toPath=7" },
        };
        for (int i = 0; i < paths.GetLength(0); i++)
        {
            string output = Session.Run(@"wait 10
                click MyProject/UserProtocolView/AgreeBtn
                wait 3
                screen", "VRSDK_INTENT={" + paths[i, 0] + ",\"from\":\"com.example.launcher\"}");

            Assert.Contains(paths[i, 1], Session.Screens(output)[0]);
            Assert.Contains("V015OpenAbility {from=com.example.launcher, " + paths[i, 2] + ",", output);
            Assert.DoesNotContain("WelcomeVideo_Logo.mp4", output);
            Assert.DoesNotContain("Exception", output);
            if (i == 0)
            {
                Assert.Contains("[sdk] playevent.notifyPlayEventStart {", output);
                Assert.Contains("VOD_ID=m-ocean,", output);
            }
        }

        // needback=1: back from the page that was asked for goes back to the other app (the app quits).
        string quit = Session.Run(@"wait 10
            click MyProject/UserProtocolView/AgreeBtn
            wait 3
            click MyProject/ColumnDetailView/UIRoot/BackBtn
            wait 3
            screen", "VRSDK_INTENT={\"path\":\"/showcolumn\",\"columnid\":\"col-new\",\"needback\":\"1\"}");

        Assert.Contains("[sdk] onAnalyticsEvent V038Exit {}", quit);
        Assert.DoesNotContain("> screen", quit);
    }

    [Fact]
    public void IntentsWhileRunningOpenEachPathsPageAndAnUnknownPathStaysPut()
    {
        // "intent": the app is paused and resumed with the new intent; ProjectMgr.OnApplicationPause
        // runs the agreement and permission checks, then IntentManager.ShowUIByIntent(true).
        string output = Session.Run(Session.Agreed + @"intent {""path"":""/showpage"",""pageid"":""series""}
            wait 3
            screen
            intent {""path"":""/showcolumn"",""columnid"":""col-new""}
            wait 3
            screen
            intent {""path"":""/showextalbum"",""albumid"":""al-blue""}
            wait 3
            screen
            intent {""path"":""/showcollect""}
            wait 3
            screen
            intent {""path"":""/showhistory""}
            wait 3
            screen
            intent {""path"":""/showfilter"",""categoryid"":""1"",""filterid"":""1"",""itemid"":""0""}
            wait 3
            screen
            intent {""path"":""/showextvod"",""vodid"":""m-ocean""}
            wait 3
            screen
            intent {""path"":""/nothing""}
            wait 3
            screen");
        string[] screens = Session.Screens(output);

        Assert.Contains("Name: All Series", screens[0]);
        Assert.Contains("TitleText: New Releases", screens[1]);
        Assert.Contains("TitleText: Blue Planet", screens[2]);
        Assert.Contains("TipText: No favourites yet.", screens[3]);
        Assert.Contains("TipText: No watch history yet.", screens[4]);
        InOrder(screens[5], "FilterView", "Title: Movies");
        Assert.Contains("MovieName: Ocean Deep", screens[6]);
        InOrder(output, "> intent {\"path\":\"/showextvod\"", "[sdk] playevent.notifyPlayEventStart {", "VOD_ID=m-ocean,");
        InOrder(output, "> intent {\"path\":\"/nothing\"}", "IntentManager:PATH :/nothing");
        Assert.Contains("  PlayView", screens[7]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ControllerTriggerSwipeDisconnectAndLockViewReachTheApp()
    {
        // PluginsHvrInputManager and the input module from the start: while the controller is off
        // neither the trigger nor back is taken; once on, the trigger clicks the category the pointer
        // is over and back opens the exit prompt. A left swipe turns ColumnDetailView's page; in
        // PlayView the lock view button locks, and back unlocks it first (LockViewBtn.OnBack).
        string output = Session.Run(Session.Agreed + @"enter MyProject/EPGView/UIRoot/Panel_ Catalog(Clone)/ChannelItem(Clone)[1]
            wait 1
            controller off
            key trigger
            wait 2
            key back
            wait 2
            screen
            controller on
            key trigger
            wait 3
            key back
            wait 2
            screen
            click MyProject/NoticeView/Canvas/Bg/CancelBtn
            wait 1
            intent {""path"":""/showcolumn"",""columnid"":""col-new""}
            wait 3
            swipe left
            wait 2
            intent {""path"":""/showextvod"",""vodid"":""m-ocean""}
            wait 3
            click MyProject/PlayView/2D/VideoPlayManager/VideoPlayManager/VideoPlay/lockViewBtn
            wait 2
            key back
            wait 2
            screen");
        string[] screens = Session.Screens(output);

        Assert.Contains("Name: New Releases", screens[0]);
        Assert.DoesNotContain("NoticeView", screens[0]);
        Assert.Contains("Name: Documentaries", screens[1]);
        Assert.Contains("ContentText: Exit the app?", screens[1]);
        InOrder(output, "> swipe left", "viewType=5, contList=[{\"content\":[\"m-glacier||pos10\"");
        InOrder(output, "[LockView]: lock success.", "> key back", "[LockView]: unlock success.");
        Assert.Contains("MovieName: Ocean Deep", screens[2]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void UpgradeCheckShowsNothingOrAToastOrAForcedNoticeWhoseOkQuits()
    {
        // UpdateCheckMgr: EPGView asks checkUpgrade (status 7: the optional toast); LoginManager asks
        // checkForceUpgrade first, and a forced upgrade stops the login at its notice.
        foreach (string upgrade in new[] { "", "optional" })
        {
            string output = Session.Run(@"wait 20
                click MyProject/UserProtocolView/AgreeBtn
                wait 1.5
                screen", "VRSDK_UPGRADE=" + upgrade);
            string screen = Session.Screens(output)[0];

            Assert.Contains("[sdk] checkUpgrade {store=" + upgrade + "}", output);
            Assert.Contains("Name: Featured", screen);
            Assert.Equal(upgrade == "optional", screen.Contains("Text: A new version is available."));
            Assert.Equal(upgrade == "optional", output.Contains("V055AppGalleryUpdateWindow {type=0, appMode=1, action=1}"));
            Assert.DoesNotContain("Exception", output);
        }

        // Forced: the notice stays over back; its OK reports the cancel and quits.
        string forced = Session.Run(@"wait 20
            click MyProject/UserProtocolView/AgreeBtn
            wait 5
            key back
            wait 2
            screen
            click MyProject/NoticeView/Canvas/Bg/OkBtn
            wait 3
            screen", "VRSDK_UPGRADE=force");

        Assert.Contains("ContentText: A newer version of the app is required.", Session.Screens(forced)[0]);
        Assert.DoesNotContain("Name: Featured", Session.Screens(forced)[0]);
        InOrder(forced, "V055AppGalleryUpdateWindow {type=1, appMode=1, action=1}",
            "V055AppGalleryUpdateWindow {type=1, appMode=1, action=3}", "[sdk] onAnalyticsEvent V038Exit {}");
        Assert.Single(Session.Screens(forced));
        Assert.DoesNotContain("Exception", forced);
    }
}
