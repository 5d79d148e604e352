/*
 * Picture size codes where smaller sizes get larger numbers: F=1, S=3.
 */
namespace LanroVel
{

    public enum PictureSize
    {
        /** 大 = 1 */
        F = 1,
        /** 中 = 2 */
        M = 2,
        /** 小 = 3 */
        S = 3
    }
}
