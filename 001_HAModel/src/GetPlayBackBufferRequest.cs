/*
 * Starts playback through PluginsVideoPlayerManager instead of the SDK. The constructor stores six
 * arguments in requestDatas, and the overridden Request reads them back by position and passes
 * them to OnInit.
 */
using UnityEngine;

using PluginsTools;
using LanroVel;

/// <summary>
/// 播放接口
/// </summary>
public class GetPlayBackBufferRequest : BaseRequest
{
    public const string PLAY_BACK_BUFFER = "PlayBackBuffer";

    public GetPlayBackBufferRequest(string playUrl, bool isLocal, int playTime, DmpMsgListener dmpMsgListener, GetLicenseTrigger getLicenseTrigger, bool is360) : base(PLAY_BACK_BUFFER)
    {
        requestDatas.Add(playUrl);
        requestDatas.Add(isLocal);
        requestDatas.Add(playTime);
        requestDatas.Add(dmpMsgListener);
        requestDatas.Add(getLicenseTrigger);
        requestDatas.Add(is360);
    }

    public override long Request()
    {
        VRLogger.Log("[GetPlayBackBufferRequest]:request.");
        object[] datas = requestDatas.ToArray();

        // Indices 0 to 5 must follow the order of the Add calls in the constructor. The bool and
        // int unboxing casts throw if the order shifts.
        string url = datas[0] as string;
        bool isLocal = (bool)datas[1];
        int playSTime = (int)datas[2];
        DmpMsgListener dmp = datas[3] as DmpMsgListener;
        GetLicenseTrigger getLicenseTrigger = datas[4] as GetLicenseTrigger;
        bool is360 = (bool)datas[5];

        // Local files get a null license trigger; only non-local urls pass getLicenseTrigger on.
        PluginsVideoPlayerManager.OnInit(url, isLocal, dmp, playSTime, isLocal ? null : getLicenseTrigger, is360);

        // Returns 0 as the call index, because no SDK call is made.
        return 0;
    }
}
