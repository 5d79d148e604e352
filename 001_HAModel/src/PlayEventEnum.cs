/// <summary>
/// Playback event codes 1 to 5; PullFlow is declared first but valued 5.
/// </summary>
public enum PlayEventEnum
{
    PullFlow = 5,
    Start = 1,
    Pause = 2,
    Recover = 3,
    Over = 4
}

/// <summary>
/// Playback status codes numbered consecutively from 0 to 16.
/// </summary>
public enum PlayStatusEnum
{
    PlayAuthentication = 0,
    InitialCache = 1,
    DrawFirstFrame = 2,
    Pause = 3,
    Recover = 4,
    Exit = 5,
    TheNext = 6,
    LetTheEnd = 7,
    ToggleLoginStatus = 8,
    SwitchingNetworkStatus = 9,
    Cut2BG = 10,
    Cut2FG = 11,
    CatonHappen = 12,
    CatonRecovery = 13,
    PlayAbnormal = 14,
    ApplicationOfDestruction = 15,
    Finish = 16
}
