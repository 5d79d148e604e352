/// <summary>
/// Ten playback action scenes, explicitly valued 0 to 9, with lowercase names.
/// </summary>
public enum PlayEventActionScene
{
    click = 0,
    earphoneOper = 1,
    keyboardOper = 2,
    doubleTap = 3,
    netSwitch = 4,
    cover = 5,
    audioFocus = 6,
    singleLiveDetail = 7,
    singleLive = 8,
    videoAdvertPlay = 9,
}
