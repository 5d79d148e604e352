/// <summary>
/// 专辑页数据Model
/// </summary>
public interface IHviColumnViewModel
{
    /// <summary> 获取顶级列表（最外层左右菜单列表）</summary>
    void GetFirstRootVodlist(int offset, int count, DataFromKeys dataFromKeys);

    /// <summary>请求专辑下的顶级栏目信息</summary>
    void GetRootAlbumlist(int offset, int count, DataFromKeys dataFromKeys);

    /// <summary>
    /// Unlike the two root-list requests above, these three return a long to the caller; each takes
    /// an offset and count for paging.
    /// </summary>
    long GetVodlist(int offset, int count, DataFromKeys dataFromKeys);

    long GetAlbum(string albumId, int offset, int count, DataFromKeys dataFromKeys);

    long GetMoreAlbum(string albumId, int offset, int count, DataFromKeys dataFromKeys);

    void ClearData();

    /// <summary>
    /// Read-only result holders; only the id and flag properties below expose setters.
    /// </summary>
    LanroVel.Vodlist Vodlist { get; }

    string ColumnId { get; set; }

    string AlbumId { get; set; }

    LanroVel.Vodlist FirstRootVodlist { get; }

    LanroVel.AlbumResponse AlbumResponse { get; }

    bool OnlyShowPoster { get; set; }

    bool IsAlbum { get; set; }

    /// <summary>
    /// Only a getter is declared, so callers cannot set it through this interface.
    /// </summary>
    bool HasNextPage { get; }

    /// <summary>
    /// 是否有不知类型的数据，例如专辑页中，没有走过栏目列表，没有ContentType的数据
    /// </summary>
    bool UnknownData { get; }
}
