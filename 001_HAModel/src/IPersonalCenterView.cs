using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 提供personalCenter的View实现的方法
/// </summary>
public interface IPersonalCenterView
{
    /// <summary>
    /// 当前选中的栏目类型
    /// </summary>
    PersonalCenterColumnType CurSelectColumnType { get; set; }

    /// <summary>
    /// These flags decide whether entering the view triggers a fresh request.
    /// </summary>
    bool EnterViewRefreshMyCollectionData { get; set; }
    bool EnterViewRefreshHistoryRecordData { get; set; }
    bool NetErrorFlag { get; set; }

    /// <summary>
    /// 是否是编辑状态
    /// </summary>
    /// <value><c>true</c> if is edtor; otherwise, <c>false</c>.</value>
    bool IsEdtor { get; set; }

    /// <summary>
    /// 更新个人中心的列表，数据,切换栏目的时候用到
    /// </summary>
    /// <returns>The personal list.</returns>
    /// <param name="itemDatas">Item datas.</param>
    /// <param name="toatlNum">Toatl number.</param>
    /// <param name="updateType">Update type.</param>
    void UpdatePersonalList(List<PageItemData> itemDatas,
                            int toatlNum, PersonalCenterColumnType updateType);

    /// <summary>
    /// 退到上一页
    /// </summary>
    void SwitchToPreviousPage();

    /// <summary>
    /// 到下一夜
    /// </summary>
    void SwitchToNextPage();



    /// <summary>
    /// 添加新的数据，拖动加载时候用到的方法
    /// </summary>
    /// <returns><c>true</c>, if new list data was added, <c>false</c> otherwise.</returns>
    /// <param name="posterItemDatas">Poster item datas.</param>
    /// <param name="hasNextPage">If set to <c>true</c> has next page.</param>
    bool AddPageData(List<PageItemData> posterItemDatas, bool hasNextPage);

    /// <summary>
    /// 取消编辑状态
    /// </summary>
    void CancelEditorState();

    /// <summary>
    /// 获取当前栏目当前页的Item
    /// </summary>
    /// <returns>The current display items.</returns>
    List<PageItem> GetCurDispItems();

    /// <summary>
    /// 获取当前栏目当前页的Item的数据
    /// </summary>
    /// <returns>The current display item datas.</returns>
    List<PageItemData> GetCurDispItemDatas();

    /// <summary>
    /// 更新选中的个数
    /// </summary>
    /// <param name="deleteNum">准备删除的数据的格式</param>
    void UpdateDeleteNum(int deleteNum);

    /// <summary>
    /// 重置所有Item的选中状态
    /// </summary>
    void ResetAllPageItemSelectState();

    /// <summary>
    /// 刷新所有PageItem的选中状态
    /// </summary>
    void UpdateAllSelectState();

    /// <summary>
    /// goPlayVIew tells whether the reset happens because the play view is opening.
    /// </summary>
    void ResetEnterViewReqFlag(bool goPlayVIew);
    void ResetEnterViewReqHistoryFlag();
    void ResetEnterViewReqMyCollectionFlag();
    void ResetCurSelectColumnType();

    /// <summary>
    /// Resets the list managers for each column.
    /// </summary>
    void ResetMgrList();
}
