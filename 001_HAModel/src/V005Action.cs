/// <summary>
/// Single-member enum; Episode_More is 1, so zero is unnamed.
/// </summary>
public enum V005Action
{
    Episode_More = 1
}

public enum V005SrcType
{
    VOD = 1
}
