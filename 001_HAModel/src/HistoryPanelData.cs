using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 历史列表数据
/// 传递给HistoryPanelView，通知界面数据改变
/// </summary>
public class HistoryPanelData
{
    /// <summary>
    /// 历史记录视频列表
    /// </summary>
    public List<AggregationPlayHistory> videolistData;
    /// <summary>
    /// 在列表中点击视频
    /// </summary>
    public Action<object> OnClickBtnToPlayVideo;
}
