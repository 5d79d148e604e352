/*
 * Singleton that deletes the chosen history records. Delete loads the pending list and asks for
 * confirmation. Confirming closes the editor, turns each pending item into a play-history entry
 * and sends the batch to HistoryPresenter. The history panel gets a false flag once the request is
 * sent and a true flag when DeleteEndAction reports completion.
 */
using System.Collections.Generic;


public class PersonalCenterHistoryRecordDelete : BasePersonalCenterDelete
{
    private static PersonalCenterHistoryRecordDelete ins;

    public static PersonalCenterHistoryRecordDelete GetInstance()
    {
        if (ins == null)
        {
            ins = new PersonalCenterHistoryRecordDelete();
        }

        return ins;
    }

    public override void Delete()
    {
        base.Delete();
        VRLogger.LogDebug("[PersonalCenterHistoryRecordDelete]:history delete.");
        ShowDeleteNotcieView("PersonalCenterDeleteNotice");
    }

    public override void DeleteAction()
    {
        base.DeleteAction();
        VRLogger.Log("[PersonalCenterHistoryRecordDelete]:history DeleteAction.");
        List<AggregationPlayHistory> deleteHistoryArray = new List<AggregationPlayHistory>();
        for (int i = 0; i < waitDeleteList.Count; i++)
        {
            // An item whose data is not an AggregationPlayHistory is added as null.
            deleteHistoryArray.Add(waitDeleteList[i].itemData as AggregationPlayHistory);
        }
        HistoryPresenter.DeleteMulHistoryRecord(deleteHistoryArray, DeleteEndAction, false);
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersoanlCenterUpdateHistoryPanel, new BoolEventParam(false));
    }

    public override void DeleteEndAction()
    {
        VRLogger.Log("[PersonalCenterHistoryRecordDelete]:history DeleteEndAction.");
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersoanlCenterUpdateHistoryPanel, new BoolEventParam(true));
    }

    private void QueryBookmark()
    {
        VRLogger.Log("[PersonalCenterHistoryRecordDelete]:QueryBookmark.");
        // When the first batch of bookmarks returns, the whole personal center is told to refresh.
        HistoryPresenter.QueryMulBookmarkFirst(delegate (object data)
        {
            EventDispatcher.Instance.DispatchEvent(MyEventType.UpdatePersonalCenter);
        });
    }
}
