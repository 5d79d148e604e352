/// <summary>
/// Single action code; TO_PLAY is 1, leaving zero unnamed.
/// </summary>
public enum V014Action {
    TO_PLAY = 1
}
