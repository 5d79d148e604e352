using System;
using System.IO;
using System.Linq;
using Xunit;

// The play jobs, run from the program's start (the host example) as a user does: a catalog video
// from the home page's posters (EPGView → PlayViewPreRequestTask → HviPlayViewPresenter and
// PlayView), its controls, episodes, settings and favourite button, and the local videos column.
public class PlayTests
{
    // The featured page's posters: Slot0 the Starfall advert, Slot1 Ocean Deep, Slot2 Summit (300 s),
    // Slot3 Starfall (series).
    private const string Featured = "MyProject/EPGView/UIRoot/ListRoot/Mask/Panel_List(Clone)/OnePlusOnePlusTwoPage(Clone)";

    private const string Controls = "MyProject/PlayView/2D/VideoPlayManager/VideoPlayManager/VideoPlay/Root";

    [Fact]
    public void AVodShowsItsDetailPausesResumesSeeksResumesFromItsSavedPositionAndPlaysToItsEnd()
    {
        // PosterItem → PlayViewPreRequestTask (detail, bookmark, getPlayAuth) → HviPlayViewPresenter
        // plays; VideoPlayBtn pauses and resumes; VideoPlaySliderAndTime seeks; back saves the
        // bookmark that the next open starts from (3 s before it); the player's completion.
        string output = Session.Run(Session.Agreed + $@"click {Featured}/Slot2
            wait 3
            click {Controls}/Play_Button
            wait 5
            screen
            click {Controls}/Play_Button
            wait 3
            screen
            click {Controls}/VideoSeekSlider/BG 0.5
            wait 1
            screen
            key back
            wait 5
            click {Featured}/Slot2
            wait 3
            screen
            wait 160
            key trigger
            wait 1
            screen");

        string[] screens = Session.Screens(output);
        Assert.Contains("MovieName: Summit", screens[0]);
        Assert.Contains("totalTime: 00:05:00", screens[0]);
        // Paused for 5 s at 1 s, then 3 s more after resuming.
        Assert.Contains("currTime: 00:00:01", screens[0]);
        Assert.Contains("currTime: 00:00:03", screens[1]);
        Assert.Contains("currTime: 00:02:30", screens[2]);
        Assert.Contains("currTime: 00:02:27", screens[3]);
        Assert.Contains("currTime: 00:05:00", screens[4]);
        // The player's end comes only after the wait past it, then the play event's end.
        int completion = output.IndexOf("MSG_COMPLETION");
        Assert.True(completion > output.IndexOf("> wait 160"));
        Assert.True(output.IndexOf("[sdk] playevent.notifyPlayEventEnd", completion) > completion);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void APaidVodIsRefusedWithTheNoticeAndDoesNotPlay()
    {
        // getPlayAuth answers "no right" for a paid film: HviPlayViewModel → Utils.AuthFailedNotice.
        string output = Session.Run(Session.Agreed + $@"click {Featured}/PosterCommonList(Clone)/PosterItemVertical(Clone)[0]
            wait 3
            screen");

        string screen = Session.Screens(output)[0];
        Assert.Contains("ContentText: Playback is not authorized. Please try again later.", screen);
        Assert.DoesNotContain("[sdk] playevent.notifyPlayEventStart", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AnEpisodeChosenFromTheListPlaysAndTheNextFollowsAtItsEndUpToAChargedOne()
    {
        // AnthologyButton opens TvSeriesEpisodesGroup; an item plays its volume; at completion
        // HviPlayViewPresenter plays the next episode; the fourth is charged and refused.
        string output = Session.Run(Session.Agreed + $@"click {Featured}/Slot3
            wait 3
            click {Controls}/AnthologyButton
            wait 2
            screen
            click {Controls}/AnthologView/Episodes/Item(Clone)[0]
            wait 3
            wait 245
            wait 245
            screen");

        string[] screens = Session.Screens(output);
        Assert.Contains("Text: 1", screens[0]);
        Assert.Contains("Text: 4\n                    PayFlag\n                      Text: Paid", screens[0]);
        int first = output.IndexOf("[sdk] playRecord {recordType=4, videoId=s-starfall-1}");
        int second = output.IndexOf("[sdk] playRecord {recordType=4, videoId=s-starfall-2}");
        int third = output.IndexOf("[sdk] playRecord {recordType=4, videoId=s-starfall-3}");
        // The second by the choice, the third at the second's end.
        int ends = output.IndexOf("> wait 245");
        Assert.True(first >= 0 && second > first && second < ends);
        // The play events carry the episode's volume (PlayEventManager.GetVolumInfo).
        Assert.Contains(" VOLUME_ID=s-starfall-2,", output);
        Assert.True(third > output.IndexOf("MSG_COMPLETION", ends));
        Assert.DoesNotContain("videoId=s-starfall-4}", output);
        Assert.Contains("ContentText: Playback is not authorized. Please try again later.", screens[1]);
        Assert.DoesNotContain("Exception", output);

        // An advert's link to an episode (AdvertManager): "episode=2" plays the second episode.
        output = Session.Run(Session.Agreed + $@"click {Featured}/Slot0
            wait 5", Session.Catalog(c => c["adverts"][0]["action"] += "&episode=2"));
        Assert.Contains("[sdk] playRecord {recordType=4, videoId=s-starfall-2}", output);
    }

    [Fact]
    public void PlaySettingsChangeResolutionDistanceSoundLightLockAndTheCatalogsFormatPicks3D()
    {
        // SetUpButton opens SetUpView: a SetUpRateButton switches the bitrate, a
        // SetUpDistanceButton moves the screen, SWSButton toggles the sound effect; LightOffOnBtn,
        // LockViewBtn (back unlocks); HviPlayViewPresenter.SetVideoFormat from the catalog's format.
        string output = Session.Run(Session.Agreed + $@"click {Featured}/Slot1
            wait 3
            click {Controls}/SetUp_Button
            wait 1
            click {Controls}/SetUp_View/Panel/SuperD
            wait 1
            click {Controls}/SetUp_View/Panel/Near
            wait 1
            click {Controls}/SetUp_View/Panel/SWSButton
            wait 1
            screen
            click {Controls}/switchLight_Button
            wait 2
            screen
            click {Controls}/switchLight_Button
            wait 2
            click MyProject/PlayView/2D/VideoPlayManager/VideoPlayManager/VideoPlay/lockViewBtn
            wait 2
            screen
            key back
            wait 2
            screen
            key back
            wait 5
            click {Featured}/PosterCommonList(Clone)/PosterItemVertical(Clone)[7]
            wait 3");

        string[] screens = Session.Screens(output);
        // Ocean Deep: 720p to 1080p (SuperD), the near screen, the sound effect on.
        Assert.Contains("[sdk] onAnalyticsEvent V007PlayCtrl {srcType=1, srcId=m-ocean-1, action=3, actionCatalog=UI, playType=1, from=1, to=5}", output);
        Assert.Contains("<HVRPlayer>: SetProperties :SWITCH_BANDWIDTH_SMOOTH,5000000", output);
        Assert.Contains("<Distance>:-2.83", output);
        Assert.Contains("SWSButton\n                    Text: Turn off sound effects", screens[0]);
        // The light off takes the cinema away; on again (after the second click) brings it back.
        Assert.Contains("CinemaModel", screens[0]);
        Assert.DoesNotContain("CinemaModel", screens[1]);
        Assert.Contains("action=10, actionCatalog=UI", output);
        // Locked: the controls hide and the toast says how to unlock; back unlocks.
        Assert.Contains("Text: View locked. Press Back to unlock.", screens[2]);
        Assert.DoesNotContain("Play_Button", screens[2]);
        Assert.Contains("Play_Button", screens[3]);
        Assert.Contains("CinemaModel", screens[3]);
        Assert.True(output.IndexOf("action=13, actionCatalog=UI") > output.IndexOf("action=12, actionCatalog=UI"));
        // Ocean Deep is flat; Arena is side-by-side 3D.
        int flat = output.IndexOf("plugin Type_2D", output.IndexOf("/Slot1\n"));
        Assert.True(flat > 0 && flat < output.IndexOf("/SetUp_Button\n"));
        Assert.True(output.IndexOf("plugin Type_3DLF") > output.LastIndexOf("> key back"));
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AFavouriteAddedInThePlayViewIsListedShownOnTheNextOpenAndCancelled()
    {
        // An account signed in: CollectionBtn → HviPlayViewPresenter.AddOrCancleCollection →
        // CollectionPresenter (toast, icon state); the personal center's favourites list
        // (PersonalCenterPresenter); the next open's InitCollection.
        string output = Session.Run(Session.Agreed + $@"click {Featured}/Slot2
            wait 3
            click {Controls}/CollectionBtn
            wait 1
            screen
            key back
            wait 5
            click MyProject/EPGView/UIRoot/RightRoot/PersonalCenterBtn(Clone)
            wait 3
            screen
            key back
            wait 5
            click {Featured}/Slot2
            wait 3
            click {Controls}/CollectionBtn
            wait 1
            screen
            key back
            wait 5
            click MyProject/EPGView/UIRoot/RightRoot/PersonalCenterBtn(Clone)
            wait 3
            screen", "VRSDK_ACCOUNT=Alice");

        string[] screens = Session.Screens(output);
        Assert.Contains("Text: Added to favourites.", screens[0]);
        Assert.Contains("TextButton(Clone): Favourites", screens[1]);
        Assert.Contains("NameText: Summit", screens[1]);
        // Opened again, the button shows it favourited before the click that cancels it.
        int reopen = output.IndexOf("> click " + Featured + "/Slot2", output.IndexOf("NameText: Summit"));
        int shown = output.IndexOf("CollectionBtnInitCollection CollectedState", reopen);
        Assert.True(shown > reopen && shown < output.IndexOf("/CollectionBtn\n", reopen));
        Assert.Contains("Text: Removed from favourites.", screens[2]);
        Assert.Contains("TipText: No favourites yet.", screens[3]);
        Assert.DoesNotContain("NameText: Summit", screens[3]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AGuestIsAskedToSignInAndNothingIsFavourited()
    {
        // No account on the device: CollectionBtn only shows the sign-in toast.
        string output = Session.Run(Session.Agreed + $@"click {Featured}/Slot2
            wait 3
            click {Controls}/CollectionBtn
            wait 1
            screen");

        Assert.Contains("Text: Please sign in on your phone first.", Session.Screens(output)[0]);
        Assert.DoesNotContain("AddOrCancleCollection", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void LocalVideosAreListedAndAFileSetToTopBottom3DThroughItsGearPlaysSoWhileTheOtherPlaysFlat()
    {
        // The home page's "Local videos" column (AlvoviaEPGViewPresenter's local videos); PosterItem
        // shows the gear (LocalVideoSettingButton) on enter; LocalVideoSettingPanel saves the file's
        // format (Tools.SaveLocalVideoFormat), which HviPlayViewPresenter plays it with.
        string folder = Path.Combine(Path.GetTempPath(), "PlayTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "alpha.mp4"), new byte[0]);
        File.WriteAllBytes(Path.Combine(folder, "beta.mp4"), new byte[0]);
        string list = "MyProject/EPGView/UIRoot/ListRoot/Mask/Panel_List(Clone)/PosterCommonList(Clone)";
        string gear = list + "/PosterItemHorizontal(Clone)[0]/Poster/LocalVideoSettingBtn(Clone)";
        string output;
        try
        {
            output = Session.Run(Session.Agreed + $@"click MyProject/EPGView/UIRoot/Panel_ LeftColumn(Clone)/ColumnItem(Clone)[3]
                wait 3
                enter {list}/PosterItemHorizontal(Clone)[0]
                wait 1
                screen
                click {gear}
                wait 1
                screen
                click {gear}/LocalVideoSettingPanel/ToggleSwitch3D
                wait 1
                click {gear}/LocalVideoSettingPanel/TbButton
                wait 1
                click {list}/PosterItemHorizontal(Clone)[0]
                wait 3
                key back
                wait 5
                click {list}/PosterItemHorizontal(Clone)[1]
                wait 3", "VRSDK_LOCAL_VIDEOS=" + folder);
        }
        finally
        {
            Directory.Delete(folder, true);
        }

        string[] screens = Session.Screens(output);
        Assert.Contains("Name: Local videos", screens[0]);
        Assert.Contains("NameText: alpha.mp4", screens[0]);
        Assert.Contains("NameText: beta.mp4", screens[0]);
        // Pointed at, the poster shows its gear; the gear opens the panel.
        Assert.Contains("LocalVideoSettingBtn(Clone)", screens[0]);
        Assert.DoesNotContain("LocalVideoSettingPanel", screens[0]);
        Assert.Contains("LocalVideoSettingPanel", screens[1]);
        // alpha.mp4 plays top-bottom 3D, beta.mp4 flat.
        int alpha = output.IndexOf("<HVRPlayer>: Start: isLocalPlayer:True, path:" + Path.Combine(folder, "alpha.mp4"));
        int beta = output.IndexOf("<HVRPlayer>: Start: isLocalPlayer:True, path:" + Path.Combine(folder, "beta.mp4"));
        Assert.True(alpha > 0 && beta > alpha);
        Assert.Equal("plugin Type_3DTB", output.Substring(0, alpha).Split('\n').Last(l => l.StartsWith("plugin Type_")));
        Assert.Equal("plugin Type_2D", output.Substring(0, beta).Split('\n').Last(l => l.StartsWith("plugin Type_")));
        Assert.DoesNotContain("Exception", output);
    }
}
