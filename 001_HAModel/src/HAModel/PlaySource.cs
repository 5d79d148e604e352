namespace HAModel
{
	/** 视频播放来源枚举 */
    public enum PlaySource
    {
        /** 片单 = 0 */
        CatalogColumn = 0,
        /** 详情推荐 = 1 */
        DetailRecm = 1,
        /** 历史 = 2 */
        History = 2,
        /** 自动连播 = 3 */
        AutoNext = 3,
        /** 第三方跳转 = 4 */
        ThirdParty = 4,
        /** 筛选  = 5 */
        Filter = 5
	}

}
