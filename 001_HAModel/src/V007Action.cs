/// <summary>
/// Full-screen play type coded 1.
/// </summary>
public enum V007PlayType{
    FullScreen=1
}

public enum V007SrcType {
    VOD=1
}

/// <summary>
/// Shared action codes; Default is -1, others run 1 to 15, leaving 0 unnamed.
/// </summary>
public enum V007V018Action {
    Default=-1,
    Progress=1,
    Volume=2,
    Clarity=3,
    Pause=4,
    Continue=5,
    Start=6,
    Finish=7,
    CutIn=8,
    CutOut=9,
    TurnOn=10,
    TurnOff=11,
    LockOn=12,
    LockOff=13,
    DistanceSwitch=14,
    ManualAdjustment=15
}

public enum V007ActionCatelog {
    UI=0
}
