/*
 * Declares what a column detail page offers its controller. It has a column list whose selection
 * can be set with or without firing events, and a paged poster grid that can be filled, appended
 * to and cleared. It also has enter and exit animation hooks and error, no-network and
 * empty-content tips. Query methods expose the current page number, displayed items and column
 * position, and the nullable position lets an implementation report no column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 栏目详情Page - 功能呈现方法
/// </summary>
public interface IColumnDetailView
{
    event System.Action OnEnterViewEventHandler;

    AbstractBaseListPage ColumnList { get; }
    void UpdateColumnListData(List<PageItemData> columnListData);
    void SelectColomnItemByIndex(int _index, bool _fireEvt);
    void UpdatePosterGridListData(List<PageItemData> posterComDatas);
    void AddPosterGridListData(List<PageItemData> posterItemDatas, bool hasNextPage);
    void SetHasNextPage(bool hasNextPage);
    void CleanPosterGridList();
    void SetRequestWindow(Action action);
    void ResetPageNum();
    void SwitchToNextPage();
    void SwitchToPreviousPage();

    void AnimInit_OnEnterView(Transform tra);
    /// <summary>
    /// Returns an enumerator so the caller can run the fade-in as a coroutine, started after
    /// delayShow.
    /// </summary>
    System.Collections.IEnumerator AnimAlpha_OnEnterView(Transform tra, float delayShow);
    void AnimAlpha_OnExitView(Transform tra);
    void ResetPages();

    void ShowPublicErrorTip(int errorCode, Action callback);
    void ShowNoNetTip(string btnText, Action<System.Object, PageItemData> callback, System.Object sender = null, PageItemData args = null, string tip = null);
    void ShowNoContentTip(string tip);
    void ShowPageFailToast();
    void SetCanSwitch(bool cSwitch);
    void ResetColumnList();
    void HideNoNetTip();

    int GetCurPageNum();
    List<PageItemData> GetCurDispItemDatas();
    List<PageItem> GetCurDispItems();
    int GetCurDispItemGlobalPos(PageItem pageItem);
    List<PageItemData> GetCurDispColumn();

    void SetTitle(string str);
    void ResetTitle();
    void Reset();

    System.Action V013HAaction { get; set; }
    int GetContentPosById(string id);

    int? GetCurColumnPos();
}
