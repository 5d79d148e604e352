/// <summary>
/// Marks a null object: a placeholder returned instead of null (NullPreLoadReqData,
/// NullQueryHistoryResult, NullLocalHistoryRecordList), which callers test with "is NullAble".
/// </summary>
public interface NullAble
{
}
