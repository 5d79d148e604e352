using System;
using System.IO;
using System.Linq;
using Xunit;

// The play jobs, run from the program's start (the host example) as a user does: a catalog video
// from the home page's posters (EPGView → PlayViewPreRequestTask → HviPlayViewPresenter and
// PlayView), its controls, episodes, settings and favourite button, and the local videos column.
public class PlayTests
{
    private const string Start = @"wait 20
        click MyProject/UserProtocolView/AgreeBtn
        wait 10
        ";

    // The featured page's posters: Slot1 Ocean Deep, Slot2 Summit (300 s), Slot3 Starfall (series).
    private const string Featured = "MyProject/EPGView/UIRoot/ListRoot/Mask/Panel_List(Clone)/OnePlusOnePlusTwoPage(Clone)";

    private const string Controls = "MyProject/PlayView/2D/VideoPlayManager/VideoPlayManager/VideoPlay/Root";

    /// <summary>What each "screen" printed, in order.</summary>
    private static string[] Screens(string output)
    {
        return output.Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }

    [Fact]
    public void AVodShowsItsDetailPausesResumesSeeksResumesFromItsSavedPositionAndPlaysToItsEnd()
    {
        // PosterItem → PlayViewPreRequestTask (detail, bookmark, getPlayAuth) → HviPlayViewPresenter
        // plays; VideoPlayBtn pauses and resumes; VideoPlaySliderAndTime seeks; back saves the
        // bookmark that the next open starts from (3 s before it); the player's completion.
        string output = Session.Run(Start + $@"click {Featured}/Slot2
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

        string[] screens = Screens(output);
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
        string output = Session.Run(Start + $@"click {Featured}/PosterCommonList(Clone)/PosterItemVertical(Clone)[0]
            wait 3
            screen");

        string screen = Screens(output)[0];
        Assert.Contains("ContentText: Playback is not authorized. Please try again later.", screen);
        Assert.DoesNotContain("[sdk] playevent.notifyPlayEventStart", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AnEpisodeChosenFromTheListPlaysAndTheNextFollowsAtItsEndUpToAChargedOne()
    {
        // AnthologyButton opens TvSeriesEpisodesGroup; an item plays its volume; at completion
        // HviPlayViewPresenter plays the next episode; the fourth is charged and refused.
        string output = Session.Run(Start + $@"click {Featured}/Slot3
            wait 3
            click {Controls}/AnthologyButton
            wait 2
            screen
            click {Controls}/AnthologView/Episodes/Item(Clone)[0]
            wait 3
            wait 245
            wait 245
            screen");

        string[] screens = Screens(output);
        Assert.Contains("Text: 1", screens[0]);
        Assert.Contains("Text: 4\n                    PayFlag\n                      Text: Paid", screens[0]);
        int first = output.IndexOf("[sdk] playRecord {recordType=4, videoId=s-starfall-1}");
        int second = output.IndexOf("[sdk] playRecord {recordType=4, videoId=s-starfall-2}");
        int third = output.IndexOf("[sdk] playRecord {recordType=4, videoId=s-starfall-3}");
        // The second by the choice, the third at the second's end.
        int ends = output.IndexOf("> wait 245");
        Assert.True(first >= 0 && second > first && second < ends);
        Assert.True(third > output.IndexOf("MSG_COMPLETION", ends));
        Assert.DoesNotContain("videoId=s-starfall-4}", output);
        Assert.Contains("ContentText: Playback is not authorized. Please try again later.", screens[1]);
        Assert.DoesNotContain("Exception", output);
    }
}
