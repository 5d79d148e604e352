/*
 * Four recommendation entrance kinds, explicitly valued 1 to 4; zero is unnamed.
 */
namespace LanroVel
{

    public enum Entrance
    {
        GeographicalRecommendation = 1,
        ModelRecommendation = 2,
        YouMayAlsoLike = 3,
        ContentRelated = 4
    }
}
