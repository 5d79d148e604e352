/// <summary>
/// View type codes 1 to 6; zero matches no member.
/// </summary>
public enum V013ViewType
{
    CHANNEL = 1, DETAIL_REC = 2, USER_PRIVACY = 3, ALBUM_VOD = 4, COLUMN_VOD = 5, COLUMN_ALBUM = 6
}

public enum V013ScreenType
{
    LANDSCAPE = 1, PORTRAIT = 2
}
