/*
 * Maps a PosterListType to its page layout config; types without their own case, including None,
 * fall back to ThreeMulThree.
 */
using UnityEngine;

public static class CommonListPageConfigFactory
{
    public static BaseCommonLisPageConfigData GetConfig(PosterListType posterListType)
    {
        BaseCommonLisPageConfig configFactory;
        switch (posterListType)
        {
            case PosterListType.ThreeMulThree:
                configFactory = new ThreeMulThreeCommListListPageConfig();
                break;
            case PosterListType.FiveMulTwo:
                configFactory = new FiveMulTwoCommonListPageConfig();
                break;
            default:
                configFactory = new ThreeMulThreeCommListListPageConfig();
                break;
        }
        // A new config object is built on each call.
        return configFactory.GetConfig();
    }
}
