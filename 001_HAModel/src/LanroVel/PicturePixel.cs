namespace LanroVel
{
    public enum PicturePixel
    {
        /** 竖图-大 */
        Ver_F_X = 1040,
        /** 竖图-中 */
        Ver_M_X = 520,
        /** 竖图-小 */
        Ver_S_X = 260,
        /** 竖图-大 */
        Ver_F_Y = 1440,
        /** 竖图-中 */
        Ver_M_Y = 720,
        /** 竖图-小 */
        Ver_S_Y = 360,
        /** 横图-大 */
        Hor_F_X = 1280,
        /** 横图-中 */
        Hor_M_X = 640,
        /** 横图-小 */
        Hor_S_X = 320,
        /** 横图-大 */
        Hor_F_Y = 720,
        /** 横图-中 */
        Hor_M_Y = 360,
        /** 横图-小 */
        Hor_S_Y = 180
    }
}
