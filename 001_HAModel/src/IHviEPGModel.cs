/// <summary>
/// EPG页Model
/// </summary>
public interface IHviEPGModel
{
    /// <summary>获取一级类目列表（左右，菜单类型，除了专区）</summary>
    void GetFirstRootCategories(DataFromKeys dataFromKeys);

    /// <summary>获取栏目下视频的列表，其中一级类目的栏目列表为空，这里返回不了视频</summary>
    long GetRootCategInfo(string categoryId, int size, DataFromKeys dataFromKeys);

    /// <summary>获取推荐视频列表，对应EPG页专区的内容</summary>
    string GetRecmVodList(string subjectId, int pageNum, int pageSize, LanroVel.PicType pageType = LanroVel.PicType.Both);

    /// <summary>
    /// Same parameters as GetRecmVodList, but it returns a long instead of a string; the picture
    /// type defaults to Both.
    /// </summary>
    long GetMoreRecm(string subjectId, int pageNum, int pageSize, LanroVel.PicType pageType = LanroVel.PicType.Both);

    /// <summary>获取栏目的视频列表</summary>
    string GetVodlist(string columnId, int offset, int count, DataFromKeys dataFromKeys);

    /// <summary>
    /// Takes no arguments; LocalVideos exposes local video data as a read-only property.
    /// </summary>
    long GetLocalVideos();

    void ClearData();

    /// <summary>
    /// Same inputs as GetRootCategInfo, but it returns nothing.
    /// </summary>
    void PreloadRootCategInfo(string categoryId, int size, DataFromKeys dataFromKeys);

    /** 获取本地视频数据 */
    Model.LocalVideos LocalVideos { get; }

    LanroVel.FirstRootCategories FirstRootCategories { get; }

    LanroVel.RootCategoryInfo RootCategoryInfo { get; }

    LanroVel.RecmSubject RecmSubject { get; }

    LanroVel.Vodlist Vodlist { get; }

    string CategoryId { get; set; }

    /// <summary>
    /// Unlike GetRootCategInfo, it takes no category id. ClearIntentData is declared separately
    /// from ClearData.
    /// </summary>
    long GetIntentRootCategInfo(int size, DataFromKeys dataFromKeys);

    void ClearIntentData();

    bool HasLocalCache { get; }
}
