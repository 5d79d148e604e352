/*
 * Audio button that turns the base click, enter and exit events into three public Action delegates
 * for callers to subscribe to. Enter and exit are also routed to virtual hooks that subclasses can
 * override.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FilterBtn : AudioComponent
{
    public System.Action ActionOnClick;
    public System.Action ActionOnEnter;
    public System.Action ActionExit;

    protected float AnimationTime = 0.2f;
    protected float AnimationToScale = 1.2f;
    protected float AnimationToOffset = -20f;

    protected override void Awake()
    {
        base.Awake();
        // The hooks join the delegates with +=, so they stay alongside later += subscribers, but a
        // caller that assigns the delegate with = drops them.
        ActionOnEnter += EnterState;
        ActionExit += ExitState;
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (ActionOnClick != null)
            ActionOnClick();
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        if (ActionOnEnter != null)
            ActionOnEnter();
    }

    protected override void OnExit()
    {
        base.OnExit();
        if (ActionExit != null)
            ActionExit();
    }

    protected virtual void EnterState()
    {
    }

    protected virtual void ExitState()
    {
    }

}
