/*
 * Adds sound to pointer handling through AudioMgr. A click plays the click clip and an enter plays
 * the hover clip, each skipped while Mute is true, and exit plays nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public abstract class AudioComponent : PointerHandlerComponentBase
{
    /// <summary>
    /// 是否关闭音效提示
    /// </summary>
    protected bool Mute
    {
        get; set;
    }
    
    protected override void OnClick()
    {
        base.OnClick();
        if (Mute)
        {
            return;
        }
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acClick1);
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        // Subclasses can override OnEnterAudio to change the hover sound and still keep the base
        // hover state.
        OnEnterAudio();
    }

    protected virtual void OnEnterAudio()
    {
        if (Mute)
        {
            return;
        }
        AudioMgr.Instance.PlayAudio(AudioMgr.Instance.acHover1);
    }

    protected override void OnExit()
    {
        base.OnExit();
    }
}
