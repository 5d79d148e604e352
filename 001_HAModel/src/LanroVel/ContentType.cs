namespace LanroVel
{

    public enum ContentType
    {
        /** 本地视频 = -1 */
        LocalVideo = -1,
        /** 默认 = 0 */
        Default = 0,
        /** 视频 = 1 */
        VOD = 1,
        /** 广告 = 2 */
        Advert = 2,
        /** 排行榜 = 3 */
        Ranking = 3,
        /** 栏目 = 4 */
        Column = 4,
        /** 专辑 = 5 */
        Album = 5
    }
}
