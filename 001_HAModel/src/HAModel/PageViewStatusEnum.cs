/*
 * Two page view states; pause is 0 and resume is 1.
 */
namespace HAModel
{
    /** 页面状态枚举 */
    public enum PageViewStatusEnum
    {
        ONPAUSE = 0,
        ONRESUME = 1
    }

}
