
/// <summary>
/// Lazily created singleton that clears the whole collection list. Clear does nothing when the
/// collection total is zero and otherwise opens the delete notice. Confirming runs ClearAction: the
/// base callback fires, the remaining collection is queried, and ClearEndAction dispatches
/// UpdatePersonalCenter at once. When the query answers, a null result is logged,
/// DeleteAllCollection runs, and its completion dispatches UpdatePersonalCenter again.
/// </summary>
public class PersonalCenterCollectionClearListAction : BasePersonalCenterClearListAction
{
    private static PersonalCenterCollectionClearListAction ins;

    public static PersonalCenterCollectionClearListAction GetInstance()
    {
        if (ins == null)
        {
            ins = new PersonalCenterCollectionClearListAction();
        }

        return ins;
    }

    public override void Clear()
    {
        base.Clear();

        var num = CollectionPresenter.GetTotalCollectionNum();
        if (num == 0)
        {
            return;
        }

        var notice = string.Format(StringResource.Get("ClearCollectionListNotice"));

        ShowDeleteNotcieView(notice);
    }

    public override void ClearAction()
    {
        base.ClearAction();
        CollectionPresenter.QueryRemainCollectionList(QueryRemainCollectionEnd);
        ClearEndAction();
    }

    private void QueryRemainCollectionEnd(object o)
    {
        if (o == null)
        {
            VRLogger.Log("[PersonalCenterCollectionClearListAction]: no remain collection .");
        }

        CollectionPresenter.DeleteAllCollection(ClearEndAction);
    }


    public override void ClearEndAction()
    {
        EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
    }
}
