/// <summary>
/// Single path code; ACCESS_VOD_DETAIL is 1, leaving zero unnamed.
/// </summary>
public enum V015ToPath
{
    ACCESS_VOD_DETAIL = 1
}
