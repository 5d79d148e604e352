/*
 * Holds the layout values for a paged grid list, and an abstract source that builds them.
 */
using UnityEngine;

public class BaseCommonLisPageConfigData
{
    public Vector2 pageSpacing;
    public Vector2 itemSize;
    public Vector2 itemSpacing;
    public int maxPageItem;
    public int columnCount;
}

public abstract class BaseCommonLisPageConfig
{
    public abstract BaseCommonLisPageConfigData GetConfig();
}
