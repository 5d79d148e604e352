/*
 * A play and pause toggle built on the check-button base. The checked state doubles as IsPlay, the
 * checked sprite is the pause icon and the unchecked one is the play icon. A click either resumes
 * or pauses the player and reports through events and HAaction. Once OnEnd has marked the video
 * finished, a click instead releases the player and asks for a replay.
 */
using HAModel;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// play button
/// </summary>
public class VideoPlayBtn : CheckButtonBase
{
    private bool IsPlay
    {
        get { return buttonChecked; }
        set { buttonChecked = value; }
    }

    private Sprite PlaySprite
    {
        get
        {
            return UnCheckedSprite;
        }
        set
        {
            UnCheckedSprite = value;
        }
    }

    private Sprite PauseSprite
    {
        get
        {
            return checkedSprite;
        }
        set
        {
            checkedSprite = value;
        }
    }

    private bool replay;
    public Action<V007V018Action> HAaction;

    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
        // Sprites set in the inspector are kept; only missing ones load from Resources for the
        // current language.
        if (PlaySprite == null)
        {
            PlaySprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIPlay);
        }
        if (PauseSprite == null)
        {
            PauseSprite = AssetsMgr.Instance.GetSpriteFromResourcesFolder(ProjectMgr.Instance.ProjectLanguageType, AssetsMgr.Instance.TVScreenViewVideoUIPause);
        }
        replay = false;
        // The background takes no raycasts until Init, so it cannot be clicked before playback is
        // set up.
        BgImage.raycastTarget = false;
    }

    public override void Init()
    {
        SetSelected();
        // Init and OnAwakeEvent are the only places that clear the replay flag.
        replay = false;
        BgImage.raycastTarget = true;
    }


    /// <summary>
    /// Ends the video
    /// </summary>
    public void OnEnd()
    {
        DisSelected();
        // Once this is set, the next click replays instead of toggling pause.
        replay = true;
    }

    /// <summary>
    /// Ends the Seek.
    /// </summary>
    public void OnEndSeek()
    {
        SetSelected();
    }

    public bool GetIsPlay()
    {
        return IsPlay;
    }

    protected override void OnClickEvent()
    {
        base.OnClickEvent();

        // IsPlay is read after the base handler has run, so this branch follows the state the base
        // handler leaves.
        if (replay)
        {
            RelayVideo();
        }
        else
        {
            PauseOrResume();
        }
    }

    /// <summary>
    /// Pauses the or resume.
    /// </summary>
    private void PauseOrResume()
    {
        if (IsPlay)
        {
            PluginsTools.PluginsVideoPlayerManager.OnPlay();
            // Sends the wall-clock time formatted as HH:mm:ss, e.g. "14:05:09".
            EventDispatcher.Instance.DispatchEvent(MyEventType.SetSysTimeOnPlay,new StringEventParam(System.DateTime.Now.ToString("HH:mm:ss")));

            if (HAaction != null)
            {
                HAaction(V007V018Action.Continue);
            }

            //播放识别成功语音及动作
            EventDispatcher.Instance.DispatchEvent(MyEventType.PlayEventActionScene, new IntEventParam((int)EventVoiceType.Videoplay));
        }
        else
        {
            PluginsTools.PluginsVideoPlayerManager.OnPause();
            
            if (HAaction != null)
            {
                HAaction(V007V018Action.Pause);
            }
            EventDispatcher.Instance.DispatchEvent(MyEventType.Pause);
        }
    }

    /// <summary>
    /// Relaies the video.
    /// </summary>
    private void RelayVideo()
    {
        PluginsTools.PluginsVideoPlayerManager.OnRelease();
        EventDispatcher.Instance.DispatchEvent(MyEventType.OnReplay);
    }

    protected override void OnClick()
    {
        // canClick is refreshed from whether a player exists just before base.OnClick runs.
        canClick = PluginsTools.PluginsVideoPlayerManager.PlayerNotNull();

        base.OnClick();
    }
}
