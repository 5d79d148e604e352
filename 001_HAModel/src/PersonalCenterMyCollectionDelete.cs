/*
 * Singleton that deletes the chosen collection entries. Delete loads the pending list and asks for
 * confirmation. Confirming closes the editor, gathers each entry's brief video info and passes the
 * batch to CollectionPresenter. The panel gets a false flag when the request is made and a true
 * flag in DeleteEndAction.
 */
using System.Collections.Generic;
using LanroVel;


public class PersonalCenterMyCollectionDelete : BasePersonalCenterDelete
{
    private static PersonalCenterMyCollectionDelete ins;

    public static PersonalCenterMyCollectionDelete GetInstance()
    {
        if (ins == null)
        {
            ins = new PersonalCenterMyCollectionDelete();
        }

        return ins;
    }

    public override void Delete()
    {
        base.Delete();
        VRLogger.LogDebug("[PersonalCenterMyCollectionDelete:] collection delete");
        ShowDeleteNotcieView("CollectionDeleteNotice");
    }

    public override void DeleteAction()
    {
        base.DeleteAction();
        VRLogger.LogDebug("[PersonalCenterMyCollectionDelete]:collection DeleteAction .");
        List<VodBriefInfo> delInfo = new List<VodBriefInfo>();
        for (int i = 0; i < waitDeleteList.Count; i++)
        {
            object item = waitDeleteList[i].itemData;
            // Every pending item is expected to be a CollectionListInfo, because listInfo is used
            // below without a null check.
            CollectionListInfo listInfo = item as CollectionListInfo;
            // A brief info that has no id takes the entry's own id and name before it is sent. A
            // null brief info is added as it is.
            if (listInfo.vodBriefInfo != null && listInfo.vodBriefInfo.vodId == null)
            {
                listInfo.vodBriefInfo.vodId = listInfo.vodId;
                listInfo.vodBriefInfo.vodName = listInfo.contentName;
            }
            delInfo.Add(listInfo.vodBriefInfo);
        }
        CollectionPresenter.CancleMulCollectionEntrance(delInfo, DeleteEndAction);
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersoanlCenterUpdateMyCollectionPanel, new BoolEventParam(false));
    }

    public override void DeleteEndAction()
    {
        VRLogger.LogDebug("[PersonalCenterMyCollectionDelete]:collection DeleteEndAction .");
        EventDispatcher.Instance.DispatchEvent(MyEventType.PersoanlCenterUpdateMyCollectionPanel, new BoolEventParam(true));
    }
}
