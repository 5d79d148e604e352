/*
 * Runs app upgrade checks through the video SDK; a lazily created singleton offers an optional
 * check and a forced check. CheckUpdate queries the SDK at most once per instance and, when the
 * JSON reply parses to status 7, shows a toast and reports an analytics event. CheckForceUpdate
 * asks the SDK synchronously and, if it answers true, schedules the forced-update notice on UIMgr
 * and returns true.
 */
using UnityEngine;
using PluginsTools;
using System.Collections;

/// <summary>
/// 升级检查管理器，进行VR静默升级和更新的功能
/// </summary>
public class UpdateCheckMgr
{
    private const string TAG = "[UpdateCheckMgr]:";
    /// <summary>
    /// checkNum 表示升级检查的次数
    /// </summary>
    private int checkNum = 0;
    private static UpdateCheckMgr ins;

    /// <summary>
    /// 默认进行升级检查的次数
    /// </summary>
    private readonly int defaultCheckNum = 1;
    public UpdateCheckMgr()
    {
    }

    public static UpdateCheckMgr GetInstance()
    {
        if (ins == null)
        {
            ins = new UpdateCheckMgr();
        }
        return ins;
    }
    /// <summary>
    /// 非强制升级检查
    /// </summary>
    public void CheckUpdate()
    {
        // defaultCheckNum is 1, so the first call runs the check and sets checkNum to 1; every
        // later call only logs.
        if (checkNum < defaultCheckNum)
        {
            VRLogger.Log(TAG + "check update.");
            checkNum++;
            CheckShouldUpdate();
        }
        else
        {
            VRLogger.Log(TAG + "don't check update.");
        }
    }
    /// <summary>
    /// 强制升级检查
    /// </summary>
    /// <returns></returns>
    public bool CheckForceUpdate()
    {
        return IsForceUpdate();
    }
    /// <summary>
    /// 可选升级检查
    /// </summary>
    private void CheckShouldUpdate()
    {
        VideoSDKManager.GetVideoSDKHelper().Call("checkUpgrade", (resultJson, num) =>
        {
            ShowToast(resultJson, num);
        });
    }
    /// <summary>
    /// 显示可选升级
    /// </summary>
    /// <param name="str"></param>
    private void ShowToast(string str, long num)
    {

        UpdateCheckBack updateCheckData = JsonUtility.FromJson<UpdateCheckBack>(str);
        VRLogger.Log(TAG + "updateCheckData is " + updateCheckData);
        // A reply that does not parse into an object, or that carries any status other than 7,
        // only logs and shows no toast.
        if (updateCheckData != null && updateCheckData.status == 7)
        {
            ToastView.ShowToast(StringResource.Get("UpdateCheckToast"));
            var OrderGeneral = new HAModel.V055Upgrade(V055Type.NotForceUpgrade.ToString("D"), V055Action.Show.ToString("D"));
            HACaller.CallAnalyticsEvent(OrderGeneral.AjObj);
        }
        else
        {
            VRLogger.Log(TAG + "no update toast.");
        }
    }
    /// <summary>
    /// 检查是否为强制升级
    /// </summary>
    /// <returns></returns>
    private bool IsForceUpdate()
    {
        bool checkForce = VideoSDKConfig.GetVrsdkObj().Call<bool>("checkForceUpgrade");
        VRLogger.Log(TAG + "checkForceUpgrade.");
        if (!checkForce)
        {
            VRLogger.Log(TAG + "don't force update.");
            return false;
        }
        else
        {
            VRLogger.Log(TAG + "force update.");
            // Started on UIMgr because this plain class cannot run coroutines itself; true is
            // returned before the notice appears.
            UIMgr.Instance.StartCoroutine(OpenForceUpdate());
            return true;
        }
    }
    /// <summary>
    /// 调出跳转升级的面板
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenForceUpdate()
    {
        // After 0.2 seconds the loading indicator is hidden, then the notice is shown and its
        // display is reported to analytics.
        yield return new WaitForSeconds(0.2f);
        UIMgr.Instance.LoadingHide();

        Utils.ForceUpdateNotice(AppQuitOrBackstage.QuitAndHaFromUpgrade);
        var OrderGeneral = new HAModel.V055Upgrade(V055Type.ForceUpgrade.ToString("D"), V055Action.Show.ToString("D"));
        HACaller.CallAnalyticsEvent(OrderGeneral.AjObj);
    }
}
