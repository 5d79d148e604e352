/*
 * Base for list-clearing actions. Subclasses fill in Clear as the entry point.
 * ShowDeleteNotcieView opens a notice whose Delete choice calls ClearAction. ClearAction first
 * runs the callback stored by SetClearEndAction, if one is set, and then the subclass's own work.
 */
using System;


public abstract class BasePersonalCenterClearListAction : IPersonalCenterClearListAction
{
    private Action clearEndAction;

    public void SetClearEndAction(Action clearEndAction)
    {
        this.clearEndAction = clearEndAction;
    }

    #region IPersonalCenterClearListAction methods

    public virtual void Clear()
    {
    }

    public virtual void ClearAction()
    {
        if (clearEndAction != null)
        {
            clearEndAction();
        }
    }

    public virtual void ClearEndAction()
    {
    }

    #endregion

    #region Common methods

    public void ShowDeleteNotcieView(string content)
    {
        var param = new NoticeParams(content, ClearAction, NoticeView.Close, "Delete", "Cancel");
        UIMgr.Instance.OpenView(AllView.NoticeView, param);
    }

    #endregion
}
