/*
 * Holds the posters marked for deletion during editing. Adding ignores duplicates, and removing
 * drops one entry. The list is handed out by reference, so the delete actions see later changes.
 * The compat filter check passes straight through to Utils.
 */
using System;
using System.Collections.Generic;



public class PersonalCenterModel : ModelBase, IPersonalCenterModel
{
    private string TAG = "[PersonalCenterModel]:";

    private List<PersonalPosterItemData> waitDeleteArray = new List<PersonalPosterItemData>();

    public void AddWaitDeletePersonalPosterData(PersonalPosterItemData data)
    {
        VRLogger.Log(TAG + "AddWaitDeletePersonalPosterData, add wait editor data.");
        // Contains uses the item's equality, so selecting the same poster twice still leaves a
        // count of 1.
        if (!waitDeleteArray.Contains(data))
        {
            waitDeleteArray.Add(data);
        }
        else
        {
            VRLogger.Log(TAG + "AddWaitDeletePersonalPosterData, data is contains.");
        }
    }

    public void DeleteWaitDeletePersonalPosterData(PersonalPosterItemData data)
    {
        waitDeleteArray.Remove(data);
        VRLogger.Log(TAG + "DeleteWaitDeletePersonalPosterData, remove wait editor data.");
    }

    public List<PersonalPosterItemData> GetWaitDeleteDataArray()
    {
        return waitDeleteArray;
    }

    public bool IsPassCompatInfoFilter(LanroVel.CompatInfo compatInfo)
    {
        return  Utils.IsPassCompatInfoFilter(compatInfo);
    }

}
