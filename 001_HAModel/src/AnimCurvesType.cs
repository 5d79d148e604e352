/// <summary>
/// Anim curves type.
/// </summary>
public enum AnimCurvesType
{
    /// <summary>
    /// Values are only labels; which curve each one selects is decided where it is used.
    /// </summary>
    A = 0,
    B = 1,
    C = 2,
    D = 3,
    E = 4,
    F = 5
}
