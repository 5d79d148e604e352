

/// <summary>
/// Lazily created singleton that clears the whole history list. Clear returns early when the
/// history total is zero and otherwise opens the delete notice. Confirming runs ClearAction: the
/// base callback fires, then the remaining bookmarks are queried. When that query answers, a null
/// result is logged and DeleteAllHistoryRecord starts, with ClearEndAction (which only logs) as its
/// completion. The history panel is then sent a false flag straight away.
/// </summary>
public class PersonalCenterHistoryRecordClearListAction : BasePersonalCenterClearListAction
{
    private static PersonalCenterHistoryRecordClearListAction ins;

    public static PersonalCenterHistoryRecordClearListAction GetInstance()
    {
        if (ins == null)
        {
            ins = new PersonalCenterHistoryRecordClearListAction();
        }

        return ins;
    }

    public override void Clear()
    {
        base.Clear();

        var num = HistoryPresenter.GetTotalHistoryNum();
        if (num == 0)
        {
            return;
        }

        var notice = string.Format(StringResource.Get("ClearPersonalCenterListNotice"));

        ShowDeleteNotcieView(notice);
    }

    public override void ClearAction()
    {
        base.ClearAction();
        HistoryPresenter.QueryRemainBookmark(QueryRemainBookmarkEnd);
    }

    private void QueryRemainBookmarkEnd(object o)
    {
        if (o == null)
        {
            VRLogger.Log("[PersonalCenterHistoryRecordClearListAction]: no remain history record.");
        }

        HistoryPresenter.DeleteAllHistoryRecord(ClearEndAction);
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersoanlCenterUpdateHistoryPanel, new BoolEventParam(false));
    }

    public override void ClearEndAction()
    {
        VRLogger.Log("[PersonalCenterHistoryRecordClearListAction]:ClearEndAction.");
    }
}
