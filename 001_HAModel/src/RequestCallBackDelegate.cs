/// <summary>
/// 网络请求回调
/// </summary>
/// <param name="result"></param>
/// <param name="callIndex"></param>
public delegate void RequestCallBackDelegate(string result, long callIndex);
