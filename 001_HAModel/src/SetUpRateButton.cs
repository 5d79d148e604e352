/*
 * One clarity button that collects the bitrates its group assigns to it and exposes the highest
 * one. The group clears the list, adds rates through AddRateList, then calls SetRateRange, which
 * closes the button when nothing was added. NoData and GetIsOpen let the group lay out and choose
 * buttons afterwards. A click that reaches OnClickButton sends a clarity play-control event and
 * hands the button to the group, which applies the rate.
 */
using HAModel;
using PluginsTools;
using System.Collections.Generic;

public class SetUpRateButton : RadioButtonBase
{
    public RateButtonType buttonType;

    /// <summary>
    /// Holds the highest bitrate from the last SetRateRange. The group treats 0 as a request for
    /// automatic rate, and 0 is what the automatic button keeps because it is never given rates.
    /// </summary>
    private int maxRate;

    /// <summary>
    /// Mirrors the active state set through Open and Close.
    /// </summary>
    private bool isOpen;

    private readonly List<int> rateList = new List<int>();

    private void OnClickButton()
    {
        // Clicking the button that is already selected, or one without a group, does nothing.
        if (buttonGroup != null && !selected)
        {
            VRLogger.LogDebug("MEDIA_BITRATES______SetRate:" + maxRate + ",height:" + PluginsTools.PluginsVideoPlayerManager.OnGetVideoHeightByBitrate(maxRate));
            VRLogger.LogDebug("{Info}: Clarity = " + HAHelper.TransClarity(buttonType));
            var v007Action = new PlayControlStruct();
            // Reports the previous clarity from HAHelper and the new one; the group updates
            // HAHelper only once the player accepts the rate.
            v007Action.SetParams(V007V018Action.Clarity, HAHelper.TransClarity(HAHelper.curRateButtonType), HAHelper.TransClarity(buttonType));
            EventDispatcher.Instance.DispatchEvent(MyEventType.V007PlayControl, new ObjectEventParam(v007Action));
            buttonGroup.OnClickMember(this);
        }
    }

    public override void InitButton()
    {
        base.InitButton();
        // Any type not listed here keeps the sprites set by the base.
        switch (buttonType)
        {
            case RateButtonType.Button2K:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUI2K);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUI2KHover);
                break;
            case RateButtonType.Button4K:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUI4K);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUI4KHover);
                break;
            case RateButtonType.ButtonSuperD:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIUHD);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIUHDHover);
                break;
            case RateButtonType.ButtonHD:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIHD);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIHDHover);
                break;
            case RateButtonType.ButtonFluent:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIFluent);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIFluentHover);
                break;
            case RateButtonType.ButtonSD:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUISD);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUISDHover);
                break;
            case RateButtonType.ButtonAutomatic:
                NormalSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIAutomatic);
                SelectedSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIAutomaticHover);
                break;
        }
    }

    public void SetMaxRate(int minrate, int maxrate)
    {
        maxRate = maxrate;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        isOpen = true;
    }

    public void Close()
    {
        // Close both hides the object and clears isOpen, which SetPlayRateByLastTime checks.
        gameObject.SetActive(false);
        isOpen = false;
    }

    public override void OnClickEvent()
    {
        OnClickButton();
    }

    public void ClearRateList()
    {
        // Called before each refill so that rates from an earlier UpdateRateButtons call do not
        // remain.
        rateList.Clear();
    }

    public void SetRateRange()
    {
        if (rateList.Count > 0)
        {
            // Sorting ascending puts the maximum last: 800, 300, 500 becomes 300, 500, 800, and
            // maxRate becomes 800.
            rateList.Sort();
            SetMaxRate(rateList[0], rateList[rateList.Count - 1]);
        }
        else
        {
            // An empty bucket closes the button; SortButtonPosition also skips it through NoData.
            Close();
        }
    }

    public int GetMaxRate()
    {
        return maxRate;
    }

    public void AddRateList(int rate)
    {
        rateList.Add(rate);
    }

    public bool NoData()
    {
        return rateList.Count <= 0;
    }

    public bool GetIsOpen()
    {
        return isOpen;
    }
}
