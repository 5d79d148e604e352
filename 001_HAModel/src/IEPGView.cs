/*
 * Declares the EPG page surface the controller drives: a first-level category list, a column list,
 * a poster grid that is refreshed, appended or preloaded, and history and account panels.
 * Selection methods take a flag deciding whether selecting raises the list's event. Paging, enter
 * and exit animations and tip methods mirror those of the column detail page. Query methods report
 * the current page, column position and displayed items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// EPG页面呈现与功能实现
/// </summary>
public interface IEPGView
{
    /// <summary> 进入EPG界面 </summary>
    event System.Action OnEnterViewEventHandler;

    /// <summary> 栏目列表 </summary>
    AbstractBaseListPage ColumnList { get; }

    /// <summary> 目录列表 </summary>
    AbstractBaseListPage CatalogList { get; }

    /// <summary> 刷新栏目目录列表数据 </summary>
    void UpdateFirstRootCategoryList(List<PageItemData> catalogListData);

    /// <summary> 栏目选中index </summary>
    void FirstRootCategoryListSelectAtIndex(int index, bool fireEvt);

    /// <summary> 更新栏目列表数据 </summary>
    void UpdateColumnListData(List<PageItemData> columnListData);

    /// <summary> 栏目选中index </summary>
    void SelectColomnItemByIndex(int _index, bool _fireEvt);

    /// <summary> 海报列表数据刷新 </summary>
    void UpdatePosterGridListData(List<PageItemData> posterComDatas, string template, bool isTotalDatas, bool hasNextPage = true);

    /// <summary>
    /// Appends another page of posters; hasNextPage tells the grid whether further paging is
    /// possible.
    /// </summary>
    void AddPosterGridListData(List<PageItemData> posterItemDatas, bool hasNextPage);

    /// <summary>
    /// Takes the same inputs as UpdatePosterGridListData but returns an array of string lists
    /// instead of updating the grid.
    /// </summary>
    List<string>[] PreloadGridListData(List<PageItemData> posterItemDatas, string template, bool isTotalData);

    /// <summary> 海报列表设置有无下一页 </summary>
    void SetHasNextPage(bool hasNextPage);

    /// <summary> 清空海报列表，与刷新海报列表数据相反有时会用到 </summary>
    void CleanPosterGridList();

    void ResetPageNum();

    void SwitchToNextPage();

    void SwitchToPreviousPage();

    void AnimInit_OnEnterView(Transform tra);

    System.Collections.IEnumerator AnimAlpha_OnEnterView(Transform tra, float delayShow);

    void AnimAlpha_OnExitView(Transform tra);

    /// <summary> 刷新历史记录面板数据 </summary>
    void UpdateHistoryPanel(HistoryPanelData historyData);

    /// <summary> 更新个人账号界面数据 </summary>
    void UpdateAccountInfo(string userName, string picUrl, string expDate, bool isAccountLogin);

    /// <summary>
    /// sender, args and tip are optional and default to null; sender and args match the callback's
    /// two parameter types.
    /// </summary>
    void ShowNoNetTip(string btnText, Action<System.Object, PageItemData> callback, System.Object sender = null, PageItemData args = null, string tip = null);
    void ShowNoContentTip(string tip);
    void ShowPageFailToast();
    void SetCanSwitch(bool cSwitch);
    void InitPanelData();
    void ResetColumnList();
    void HideNoNetTip();

    int GetCurPageNum();
    int? GetCurColumnPos();
    List<PageItemData> GetCurDispItemDatas();
    List<PageItem> GetCurDispItems();
    int GetCurDispItemGlobalPos(PageItem pageItem);

    void ResetPoster();

    void ShowPublicErrorTip(int errorCode, Action callback);
}
