/// <summary>
/// 事件回调代理
/// </summary>
public delegate void MediaPlayerCallBackDelegate(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, System.Object arg2);
