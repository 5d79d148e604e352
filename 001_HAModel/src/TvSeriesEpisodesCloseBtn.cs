/*
 * Close button for the episode panel. A click runs the base click and then OnClickCloseHandler if
 * one is set, and hover switches between the base enter and normal states.
 */
using UnityEngine;
using UnityEngine.UI;

public class TvSeriesEpisodesCloseBtn : AudioComponent
{
    public TvSeriesEpisodesCloseBtn()
        : base()
    {
    }

    private System.Action onClickCloseHandler;
    public System.Action OnClickCloseHandler
    {
        get
        {
            return onClickCloseHandler;
        }
        set
        {
            onClickCloseHandler = value;
        }
    }
    protected override void OnClick()
    {
        base.OnClick();
        if (onClickCloseHandler != null)
        {
            onClickCloseHandler();
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        EnterState();
    }

    protected override void OnExit()
    {
        base.OnExit();
        NormalState();
    }
}
