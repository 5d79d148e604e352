/*
 * Declares a pending-delete list of personal poster items that can be added to, removed from and
 * read, plus a compatibility filter check.
 */
using System.Collections.Generic;

/// <summary>
/// 个人中心Model
/// </summary>
public interface IPersonalCenterModel
{
    void AddWaitDeletePersonalPosterData(PersonalPosterItemData data);

    void DeleteWaitDeletePersonalPosterData(PersonalPosterItemData data);

    List<PersonalPosterItemData> GetWaitDeleteDataArray();

    bool IsPassCompatInfoFilter(LanroVel.CompatInfo compatInfo);
}
