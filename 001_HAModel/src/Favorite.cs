/*
 * Serializable record of one favorite: id, type, creation time, state and optional content fields.
 */
using System;
[Serializable]
/// <summary>
/// 收藏
/// </summary>
public class Favorite {
    public string vodId;
    public string type;
    public long createTime;
    public int state;
    //增加了并不一定支持的字段
    public string contentName;
    public string spId;
    public string spVodId;
}
