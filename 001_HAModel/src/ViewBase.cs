/*
 * Base for views: entering and exiting each end in a step that fires the callbacks subscribed
 * through OnEnterViewEndAction or OnExitViewEndAction and then drops them, so each subscription
 * fires at most once. By default OnEnterView and OnExitView finish at once; subclasses can
 * override them to delay the end step, for example until a fade completes. BaseEnterViewParam is
 * an empty base for parameter classes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 视图基类。只能在这个类子类中使用各种生命周期方法
/// View和逻辑层的数据交互是基于Event的传递，进入视图的时候通过EnterViewParam传进去
/// </summary>
public abstract class ViewBase : AllBase
{
    private readonly float animTimeWhenSwitch = 0.45f; //切换界面时，各种动画的播放时间
    private readonly List<Action> exitEndActions = new List<Action>();
    private readonly List<Action> enterEndActions = new List<Action>();

    protected ViewBase() { }

    public virtual void Init()
    {
    }

    protected override void OnAwakeEvent()
    {
        base.OnAwakeEvent();
    }

    public Action exitEndAction
    {
        get;
        private set;
    }

    public Action enterEndAction
    {
        get;
        private set;
    }

    public event Action OnExitViewEndAction
    {
        // Each handler goes into both the delegate and a list; the list lets RemoveAllExitEvents
        // detach every recorded handler later.
        add
        {
            exitEndAction += value;
            exitEndActions.Add(value);
        }
        remove
        {
            exitEndAction -= value;
            exitEndActions.Remove(value);
        }
    }

    public event Action OnEnterViewEndAction
    {
        add
        {
            enterEndAction += value;
            enterEndActions.Add(value);
        }
        remove
        {
            enterEndAction -= value;
            enterEndActions.Remove(value);
        }
    }

    public void RemoveAllExitEvents()
    {
        // Subtracts the recorded handlers from the delegate one by one, last first, and then
        // empties the list.
        for (int i = exitEndActions.Count - 1; i >= 0; i--)
        {
            exitEndAction -= exitEndActions[i];
        }
        exitEndActions.Clear();
    }

    public void RemoveAllEnterEvents()
    {
        for (int i = enterEndActions.Count - 1; i >= 0; i--)
        {
            enterEndAction -= enterEndActions[i];
        }
        enterEndActions.Clear();
    }

    public virtual void OnEnterView()
    {
        OnEnterViewEnd();
    }

    protected virtual void OnEnterViewEnd()
    {
        // Handlers are removed right after they run; a handler added while they run is also
        // recorded, so it is cleared without being called.
        if (enterEndAction != null)
        {
            enterEndAction();
            RemoveAllEnterEvents();
        }
        VRLogger.LogDebug("OnEnterView " + GetType().FullName);
    }

    public virtual void OnExitView()
    {
        OnExitViewEnd();
    }

    protected virtual void OnExitViewEnd()
    {
        if (exitEndAction != null)
        {
            exitEndAction();
            RemoveAllExitEvents();
        }
    }

    public virtual void InitMsg(IEventParams ie)
    {
    }

    /// <summary>
    /// 恢复到视图初始化的位置
    /// 视图放大放小动画基于这个位置
    /// </summary>
    public virtual void SetInitPos()
    {
    }

    /// <summary>
    /// 在进入该视图前需要给视图传递数据的操作
    /// </summary>
    /// <param name="ie"></param>
    public virtual void EnterViewSetData(IEventParams ie)
    {
    }

}

/// <summary>
/// 定义视图传入的参数类，在这个基础派生和扩展出更多的参数
/// </summary>
public class BaseEnterViewParam
{
    public BaseEnterViewParam()
    {
    }
}
