/*
 * Rating sources with explicit values 2 and 3; 0 and 1 are unnamed.
 */
namespace LanroVel
{

    public enum GradeType
    {
        DouBan = 2,
        IMDB = 3
    }
}
