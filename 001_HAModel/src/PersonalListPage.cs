/*
 * Applies edit-mode changes to each item on the page by casting every PageItems entry to
 * PersonalPosterItem. CancelEditor and ResetSelectState also clear the static selection list that
 * all poster items share.
 */
using UnityEngine;

public class PersonalListPage : CommonListPage, IEditorListPage
{
    public void ConfirmEditor()
    {
        for (var i = PageItems.Count - 1; i >= 0; i--)
        {
            (PageItems[i] as PersonalPosterItem).ConfirmEditor();
        }
    }

    public void CancelEditor()
    {
        for (var i = PageItems.Count - 1; i >= 0; i--)
        {
            (PageItems[i] as PersonalPosterItem).CancelEditor();
        }

        PersonalPosterItem.ClearSelectArrayData();
    }

    /// <summary>
    /// 重置选中状态
    /// </summary>
    public void ResetSelectState()
    {
        // Clearing first means UpdateEditorPosterData finds no data in the list, so every item is
        // redrawn in its normal, unchecked state.
        PersonalPosterItem.ClearSelectArrayData();
        for (var i = PageItems.Count - 1; i >= 0; i--)
        {
            (PageItems[i] as PersonalPosterItem).UpdateEditorPosterData();
        }
    }
}
