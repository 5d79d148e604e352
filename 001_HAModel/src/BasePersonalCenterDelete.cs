/*
 * Base for deleting the selected personal-center posters. Delete takes the model's pending list
 * reference into waitDeleteList. ShowDeleteNotcieView then asks for confirmation using that list's
 * count, and choosing Delete runs DeleteAction, which first calls the cancel-editor callback. So
 * SetPersonalCenterViewModel must come before Delete, and SetCancelEditorAction before the user
 * confirms.
 */
using System;
using System.Collections.Generic;


public abstract class BasePersonalCenterDelete : IPersonalCenterDeleteAction
{
    protected IPersonalCenterModel mModel;

    protected Action cancelEditorAction;

    protected List<PersonalPosterItemData> waitDeleteList;

    #region Common methods

    public void SetPersonalCenterViewModel(IPersonalCenterModel mModel)
    {
        this.mModel = mModel;
    }

    public void SetCancelEditorAction(Action cancelAction)
    {
        cancelEditorAction = cancelAction;
    }

    #endregion

    #region IPersonalCenterDeleteAction methods

    public virtual void Delete()
    {
        waitDeleteList = mModel.GetWaitDeleteDataArray();
    }

    public virtual void DeleteAction()
    {
        cancelEditorAction();
    }

    public virtual void DeleteEndAction()
    {
    }

    #endregion

    #region Common methods

    public void ShowDeleteNotcieView(string stringKey)
    {
        // The string resource is the format and the pending count is its argument; for example,
        // three waiting posters fill {0} with 3.
        var content = string.Format(StringResource.Get(stringKey), waitDeleteList.Count);

        var param = new NoticeParams(content, DeleteAction, NoticeView.Close, "Delete", "Cancel");
        UIMgr.Instance.OpenView(AllView.NoticeView, param);
    }

    #endregion
}
