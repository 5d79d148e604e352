/*
 * Shows a download-speed label that is refreshed once right away and then every second by a
 * coroutine until it is stopped. Only one coroutine is kept in curCoroutine, so starting again
 * first stops the running one.
 */
using HVRCORE;
using PluginsTools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayDownLoadSpeedCom : ComponentBase
{

    #region serialized variables

    /// <summary>
    /// 下载速度
    /// </summary>
    [SerializeField]
    private Text contentText;

    #endregion

    #region private variables

    private Coroutine curCoroutine;

    #endregion

    #region private constant

    private const string FORMAT_PLAY_SPEED = "{0}KB / S";

    private const float UPDATE_INTERVAL_TIME = 1f;

    #endregion

    #region public methods

    /// <summary>
    /// 开始显示播放速度
    /// </summary>
    public void StartShowDownLoadSpeed()
    {
        if (curCoroutine != null)
        {
            // Stopping first keeps a second refresh loop from running beside the old one.
            StopShowDownLoadSpeed();
        }
        curCoroutine = StartCoroutine(StartShowSpeed());
    }

    /// <summary>
    /// 停止显示播放速度
    /// </summary>
    public void StopShowDownLoadSpeed()
    {
        if (curCoroutine != null)
        {
            StopCoroutine(curCoroutine);
            // Cleared so that the null checks in both public methods show that nothing is running.
            curCoroutine = null;
        }
    }

    #endregion

    #region private methods

    private IEnumerator StartShowSpeed()
    {
        UpdateSpeedText();
        // Runs until StopShowDownLoadSpeed stops it or the coroutine is stopped along with this
        // component.
        while (true)
        {
            yield return new WaitForSeconds(UPDATE_INTERVAL_TIME);
            UpdateSpeedText();
        }
    }

    private void UpdateSpeedText()
    {
        int tDownLoadSpeedKB = PluginsVideoPlayerManager.OnGetDownLoadSpeed();
        // The player value is passed through Tools.ConvertToKB and then put into the "{0}KB / S"
        // pattern.
        contentText.text = string.Format(FORMAT_PLAY_SPEED, Tools.ConvertToKB(tDownLoadSpeedKB));
    }

    #endregion
}
