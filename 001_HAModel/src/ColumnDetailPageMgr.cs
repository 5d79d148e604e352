/*
 * Poster list manager for the column page; after the base Awake it sets the two list page
 * positions.
 */
using UnityEngine;

//专栏页面，海报列表管理器
public class ColumnDetailPageMgr : CommonListMgr
{
    private const string TAG = "[PosterListPageMgr]: ";

    protected override void Awake()
    {
        base.Awake();
        //列表页面的左右两侧坐标
        firstPageListPos = new Vector3(-400, 191, 0f);
        secondPageListPos = new Vector3(1048, 0f, 0f);
    }
}
