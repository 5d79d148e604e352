/// <summary>
/// 网络请求回调 有实际数据
/// </summary>
/// <param name="result"></param>
/// <param name="callIndex"></param>
/// <returns></returns>
public delegate bool RequestCallBackBoolDelegate(string result, long callIndex);
