/*
 * Two fixed layouts for the paged grid list: 9 cells of 252x142 in 3 columns, or 10 cells of
 * 144x200 in 5 columns. GetConfig builds a new data object on each call.
 */
using UnityEngine;

public class ThreeMulThreeCommListListPageConfig : BaseCommonLisPageConfig
{
    public override BaseCommonLisPageConfigData GetConfig()
    {
        return new BaseCommonLisPageConfigData()
        {
            pageSpacing = new Vector2(250, 250),
            itemSize = new Vector2(252, 142),
            itemSpacing = new Vector2(20, 45),
            maxPageItem = 9,
            columnCount=3
        };
    }
}

public class FiveMulTwoCommonListPageConfig : BaseCommonLisPageConfig
{
    public override BaseCommonLisPageConfigData GetConfig()
    {
        return new BaseCommonLisPageConfigData()
        {
            pageSpacing = new Vector2(250, 250),
            itemSize = new Vector2(144, 200),
            itemSpacing = new Vector2(20, 45),
            maxPageItem = 10,
            columnCount = 5
        };
    }
}
