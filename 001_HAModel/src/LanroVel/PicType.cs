/*
 * Picture orientation codes; Both equals Horizontal OR Vertical (1 | 2 = 3).
 */
namespace LanroVel
{

    public enum PicType
    {
        /** 横 */
        Horizontal = 1,
        /** 竖 */
        Vertical = 2,
        /** 横竖 */
        Both = 3
    }
}
