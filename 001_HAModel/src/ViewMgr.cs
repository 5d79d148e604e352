/*
 * Keeps a static history stack of AllView values for back navigation. The static constructor seeds
 * it with EPGView. AddStack pushes a view unless it is already on top, NeedEnterView pops and
 * returns the new top, and NowView peeks.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// framework Mgr
/// </summary>
public static class  ViewMgr
{
    private static readonly string TAG = "[ViewMgr] ";

    static ViewMgr() {
        Init();    
    }
   
    /// the view is saved in the stack
    public static List<AllView> viewList = new List<AllView>();

    public static void Init()
    {
        VRLogger.LogDebug(TAG + "Init");
        viewList.Clear();
        //默认壁纸
        viewList.Add(AllView.EPGView);
    }

    /// <summary>
    /// add view
    /// EPG 二级壁纸页面 播放没有
    /// 搜索全屏进入播放界面 搜索二级 全屏播放 播放没有
    /// </summary>
    public static void AddStack( AllView view)
    {
        // An emptied list is seeded again with EPGView before the top is read.
        if (viewList.Count < 1) {
            Init();
        }
        // Only a view equal to the current top is skipped. For example, [EPG, A] plus A stays the
        // same, while [EPG, A, B] plus A adds A again.
        if (viewList[viewList.Count-1] != view)
        {
            VRLogger.Log(TAG + @": ViewMgr AddStack CAN ADD  viewid:" + view);
            viewList.Add(view);
        }
        else
        {
            VRLogger.LogDebug("ViewMgr AddStack CAN NOT ADD");
        }
        DebugViewList();
    }

    /// <summary>
    /// 移除View
    /// </summary>
    private static void RemoveView()
    {
        // The last remaining entry is never removed, so at least one view is left.
        if (viewList.Count-1 > 0)
        {
            VRLogger.LogDebug(TAG + "ViewMgr RemoveView :" + viewList[viewList.Count - 1]);
            viewList.RemoveAt(viewList.Count - 1);
            DebugViewList();
        }
    }

    /// <summary>
    /// 按照当前返回需要返回的界面
    /// </summary>
    /// <returns></returns>
    public static AllView NeedEnterView()
    {
        // For example, [EPG, A, B] becomes [EPG, A] and returns A, while [EPG] stays as it is and
        // returns EPG.
        RemoveView();

        return viewList[viewList.Count-1];
    }

    /// <summary>
    /// 打印栈里面的view记录
    /// </summary>
    private static void DebugViewList()
    {
        for (int i = 0; i < viewList.Count; i++)
        {
            VRLogger.LogDebug( TAG +" view count : " + viewList.Count + " List :" + viewList[i]);
        }
    }

    /// <summary>
    /// 获取当前view
    /// </summary>
    public static AllView NowView()
    {
        // An empty or null list returns None instead of reading an index.
        if (viewList == null||viewList.Count==0)
        {
            return AllView.None;
        }

        return viewList[viewList.Count - 1];
    }
}
