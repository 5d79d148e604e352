/*
 * Builds the clarity selector from the bitrates the video player reports. Each bitrate is sorted
 * by its video height into one of six quality buttons. Buttons that receive none are closed, and
 * the rest are laid out in a row beside the automatic button. OnClickMember then asks the player
 * for the chosen button's highest bitrate, or for automatic rate when that value is zero.
 * UpdateRateButtons runs the steps in the required order: clear the old lists, fill them, compute
 * the maxima, then lay out.
 */
using PluginsTools;
using UnityEngine;

public class RateButtonGroup : RadioButtonGroupBase
{
    /// <summary>
    /// These are video-height thresholds, each compared with &gt; in SetRateRangeList.
    /// </summary>
    private const int Rate4K = 1600;

    private const int Rate1080 = 1080;

    private const int Rate800 = 800;

    private const int Rate500 = 500;

    private const int Rate300 = 300;

    private RateButtonType currentRateType;

    private SetUpRateButton rateBtnAuto;

    private SetUpRateButton rateBtnFluent;

    private SetUpRateButton rateBtnSD;

    private SetUpRateButton rateBtnHD;

    private SetUpRateButton rateBtnBlue;

    private SetUpRateButton rateBtn2K;

    private SetUpRateButton rateBtn4K;

    public void InitGroup()
    {
        // Runs only once, because a filled buttons array skips the lookup. The seven children must
        // be in the order automatic, fluent, SD, HD, blue, 2K, 4K, since the references are taken
        // by index.
        if (buttons != null && buttons.Length >= 1)
        {
            return;
        }

        buttons = GetComponentsInChildren<SetUpRateButton>();
        rateBtnAuto = buttons[0] as SetUpRateButton;
        rateBtnFluent = buttons[1] as SetUpRateButton;
        rateBtnSD = buttons[2] as SetUpRateButton;
        rateBtnHD = buttons[3] as SetUpRateButton;
        rateBtnBlue = buttons[4] as SetUpRateButton;
        rateBtn2K = buttons[5] as SetUpRateButton;
        rateBtn4K = buttons[6] as SetUpRateButton;

        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            buttons[i].InitButton();
            buttons[i].SetGroup(this);
        }
    }

    public void UpdateRateButtons()
    {
        InitGroup();
        ClearRateLists();
        int[] bitrates = PluginsVideoPlayerManager.OnGetBitRates();
        if (bitrates != null)
        {
            for (int i = 0; i < bitrates.Length; i++)
            {
                SetRateRangeList(bitrates[i]);
            }
        }
        SetMaxRateAndClearButton();
        SortButtonPosition();
    }

    public void SortButtonPosition()
    {
        float y = rateBtnAuto.transform.localPosition.y;
        int j = 0;
        int num = 1;
        for (int i = 1; i < buttons.Length; i++)
        {
            if (!(buttons[i] as SetUpRateButton).NoData())
            {
                (buttons[i] as SetUpRateButton).Open();
                j++;
                num = i;
                bool isPlay360 = UIMgr.Instance.GetViewBaseObj<PlayView>(AllView.PlayView).GetIsPlay360();
                // Visible buttons share the automatic button's y. The j-th steps left by 60 in 360
                // playback, or by 50 starting from x 10 otherwise, so the third sits at -120 or at
                // -90.
                buttons[i].transform.localPosition = isPlay360 ? new Vector3((j - 1) * -60f, y, 0) : new Vector3((j - 1) * -50f + 10f, y, 0);
            }
        }

        // A single quality takes the automatic button's place and is selected without calling
        // OnClickMember. With none or several, the automatic button is shown and applied.
        if (j == 1)
        {
            buttons[num].transform.localPosition = rateBtnAuto.transform.localPosition;
            buttons[num].SetSelected();
            currentRateType = (buttons[num] as SetUpRateButton).buttonType;
        }
        else
        {
            rateBtnAuto.Open();
            rateBtnAuto.SetSelected();
            OnClickMember(rateBtnAuto);
        }
    }

    private void SetMaxRateAndClearButton()
    {
        // Stops before index 0 so that the automatic button, which never gets rates, is not closed
        // by SetRateRange.
        for (int i = buttons.Length - 1; i > 0; i--)
        {
            (buttons[i] as SetUpRateButton).SetRateRange();
            (buttons[i] as SetUpRateButton).DisSelected();
        }

        rateBtnAuto.DisSelected();
    }

    private void SetRateRangeList(int rate)
    {
        int videoHeight = PluginsVideoPlayerManager.OnGetVideoHeightByBitrate(rate);
        // The comparisons are strict. Height 1080 is not above 1080 but is above 800, so it goes
        // to the blue button; 720 goes to HD; heights of zero or less are dropped.
        if (videoHeight > Rate4K)
        {
            rateBtn4K.AddRateList(rate);
        }
        else if (videoHeight > Rate1080)
        {
            rateBtn2K.AddRateList(rate);
        }
        else if (videoHeight > Rate800)
        {
            rateBtnBlue.AddRateList(rate);
        }
        else if (videoHeight > Rate500)
        {
            rateBtnHD.AddRateList(rate);
        }
        else if (videoHeight > Rate300)
        {
            rateBtnSD.AddRateList(rate);
        }
        else if (videoHeight > 0)
        {
            rateBtnFluent.AddRateList(rate);
        }
    }

    private void SetPlayRateByLastTime()
    {
        int num = (int)currentRateType;
        // Uses the enum's integer value as an index into buttons and walks down to the first open
        // button.
        for (int i = num; i >= 0; i--)
        {
            if ((buttons[i] as SetUpRateButton).GetIsOpen())
            {
                OnClickMember(buttons[i]);
                break;
            }
        }
    }

    public void InitRateButtons()
    {
        InitGroup();
        if (buttons != null)
        {
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                (buttons[i] as SetUpRateButton).Close();
            }
        }
    }

    public void ClearRateLists()
    {
        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            (buttons[i] as SetUpRateButton).ClearRateList();
        }
    }

    public override void OnClickMember(Object rateButton)
    {
        int maxRate = (rateButton as SetUpRateButton).GetMaxRate();
        int num = (maxRate == 0) ? PluginsVideoPlayerManager.OpenAutoRate() : PluginsVideoPlayerManager.OnSetVideoRateSmoothly(maxRate);
        // A result of 0 means the player accepted the rate; only then are the state, HAHelper and
        // the selection updated.
        if (num == 0)
        {
            currentRateType = (rateButton as SetUpRateButton).buttonType;
            VRLogger.LogDebug("{Info}: leaving_Clarity = " + HAHelper.TransClarity(currentRateType));
            HAHelper.curRateButtonType = currentRateType;
            (rateButton as SetUpRateButton).SetSelected();
            (rateButton as SetUpRateButton).ResetPos();
        }
        else
        {
            VRLogger.LogDebug("MEDIA_BITRATES______SetRateResult: FAILED!!!!!!");
        }
    }
}
