/// <summary>
/// 当前应用模式，
/// 1：VR
/// </summary>
public enum V055AppMode
{
    VRmode = 1
}

public enum V055Type
{
    NotForceUpgrade = 0,
    ForceUpgrade = 1
}

public enum V055Action
{
    /// <summary>
    /// Upgrade actions numbered 1 to 3 in order; zero matches no member.
    /// </summary>
    Show = 1, UpgradeNow = 2, Cancel = 3
}
