/// <summary>
/// Serializable data shapes for two responses. SearchFilterRoot wraps a SearchFilter whose category
/// holds SearchFilterItem entries, each with itemId and itemValues arrays. SearchFilterVodList
/// carries VodBriefInfo entries plus a hasNextPage flag. Unity serializes these public fields by
/// name, so renaming one changes the key it maps to.
/// </summary>
[System.Serializable]
public class SearchFilter
{
    public SearchFilterItem[] searchFilterItems;
    public string categoryId;
    public string categoryName;
    public int spId;

    public SearchFilter()
    {
    }
}
[System.Serializable]
public class SearchFilterItem
{
    public string filterId;
    public string filterName;
    /// <summary>
    /// FilterItem shows itemValues[0] and can replace both arrays with one-element arrays, keeping
    /// them in step.
    /// </summary>
    public string[] itemId;
    public string[] itemValues;
    public string source;

    public SearchFilterItem()
    {
    }
}
[System.Serializable]
public class SearchFilterRoot
{
    public int expires;
    public SearchFilter filter;
    public string fromNetWork;
    public string lastModify;
    public string needResponseCache;
    public string responseHavelastModify;
    public string responseSuccess;
    public int retCode;
    public string retMsg;
    public string sTExpired;

    public SearchFilterRoot()
    {
    }
}
[System.Serializable]
public class SearchFilterVodList
{
    public int expires;
    public LanroVel.VodBriefInfo[] vodList;
    public string fromNetWork;
    public string lastModify;
    public string needResponseCache;
    public string responseHavelastModify;
    public string responseSuccess;
    public int retCode;
    public string retMsg;
    public string sTExpired;
    public bool hasNextPage;
    public SearchFilterVodList()
    {
    }
}
