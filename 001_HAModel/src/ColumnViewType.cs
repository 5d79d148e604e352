/// <summary>
/// Column view kinds; Default is -1, so Album takes the value 0.
/// </summary>
public enum ColumnViewType {
    Default = -1,
    Album,
    Vod,
    ColumnAlbum
}
