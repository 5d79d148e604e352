/*
 * Abstract base for every tween that HWTweenEngine runs. It holds the duration, elapsed time,
 * curve type, callbacks and flags. Subclasses implement Play, which writes the interpolated value
 * for the current percent, and Recover, which restores the value they captured. Each frame the
 * engine adds elapsed time, calls Play, and removes the tween once IsFinished is true. Setters
 * return the tween itself, so settings can be chained after the extension method that created and
 * registered it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class HWTween
{
    // 默认为非线性目标
    protected AnimCurvesType animCurvesType = AnimCurvesType.E;

    /// <summary>
    /// 动画类型
    /// </summary>
    protected TweenType tweenType;

    protected Action onStart;
    protected Action onUpdate;
    protected Action onEnd;

    /// <summary>
    /// 延迟时间
    /// </summary>
    protected float delay;

    /// <summary>
    /// 持续时间
    /// </summary>
    protected float duration;

    /// <summary>
    /// 进行时间
    /// </summary>
    protected float playedTime;

    /// <summary>
    /// 自动结束时是否执行Recover方法
    /// </summary>
    protected bool needRecoverAtSelfEnd;

    /// <summary>
    /// 是否后台运行，后台运行则不影响前台动画的播放
    /// </summary>
    protected bool isBackGroundRunning;

    /// <summary>
    /// A duration of 0 is allowed: GetTweenPercent then returns 1 and IsFinished is true on the
    /// first frame.
    /// </summary>
    public HWTween(float duration)
    {
        this.duration = duration;
    }

    /// <summary>
    /// This only unregisters the tween. OnEnd and Recover are not called, so an HWTweenGroup
    /// holding this tween never counts it as ended.
    /// </summary>
    public void Stop(){
        HWTweenEngine.StopTween(this);
    }


    public void AddPlayedTime(float deltaTime)
    {
        playedTime += deltaTime;
    }

    public bool IsFinished()
    {
        // With a duration of 0.5 and frames of 0.2 s, playedTime reaches 0.6 on the third frame
        // and the tween finishes.
        return playedTime >= duration;
    }

    /// <summary>
    /// 0-1
    /// </summary>
    /// <returns></returns>
    public float GetTweenPercent()
    {
        if (GetDuration() != 0)
        {
            // Min clamps the overshoot from the last frame: 0.6 / 0.5 = 1.2 becomes 1, so Play
            // ends exactly at the curve's value for 1.
            return Math.Min((GetPlayedTime() / GetDuration()),1.0f);
        }
        return 1.0f;
    }
    
    /// <summary>
    /// 获取已经经过的时间
    /// </summary>
    public float GetPlayedTime()
    {
        return playedTime;
    }

    public TweenType GetTweenType()
    {
        return tweenType;
    }

    public abstract void Recover();

    public abstract void Play();

    /// <summary>
    /// 监听开始回调
    /// </summary>
    public HWTween RegristerOnStart(Action onStart)
    {
        // Adds to the multicast delegate, keeping earlier listeners such as the handler that
        // HWTweenGroup.AddTween registers.
        this.onStart += onStart;
        return this;
    }

    /// <summary>
    /// 设置开始回调
    /// </summary>
    public HWTween SetOnStart(Action onStart)
    {
        // Replaces every listener, including any added through RegristerOnStart.
        this.onStart = onStart;
        return this;
    }

    /// <summary>
    /// 监听每帧更新回调
    /// </summary>
    public HWTween RegristerOnUpdate(Action onUpdate)
    {
        this.onUpdate += onUpdate;
        return this;
    }

    /// <summary>
    /// 设置每帧更新回调
    /// </summary>
    public HWTween SetOnUpdate(Action onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>
    /// 监听结束回调
    /// </summary>
    public HWTween RegristerOnEnd(Action onEnd)
    {
        this.onEnd += onEnd;
        return this;
    }

    /// <summary>
    /// 设置结束回调
    /// </summary>
    public HWTween SetOnEnd(Action onEnd)
    {
        // Replaces all end listeners, so calling this after a tween joins an HWTweenGroup removes
        // the group's counting handler.
        this.onEnd = onEnd;
        return this;
    }

    public virtual void OnStart()
    {
        // The engine calls this on the frame when playedTime is still 0, before any time is added.
        if (onStart != null)
        {
            onStart();
        }
    }

    public virtual void OnUpdate()
    {
        if (onUpdate != null)
        {
            onUpdate();
        }
    }

    public virtual void OnEnd()
    {
        if (onEnd != null)
        {
            onEnd();
        }
    }
 
    public HWTween SetDelayTime(float delay)
    {
        this.delay = delay;
        return this;
    }

    public HWTween SetDurationTime(float duration)
    {
        // Changing this while running changes the percent at once, because percent is recomputed
        // from playedTime / duration every frame.
        this.duration = duration;
        return this;
    }

    public HWTween SetAnimCurvesType(AnimCurvesType animCurvesType)
    {
        this.animCurvesType = animCurvesType;
        return this;
    }

    public float GetDelay()
    {
        return delay;
    }

    public float GetDuration()
    {
        return duration;
    }

    public AnimCurvesType GetAnimCurvesType()
    {
        return animCurvesType;
    }

    public HWTween SetNeedRecoverAtSelfEnd(bool needRecoverAtSelfEnd)
    {
        this.needRecoverAtSelfEnd = needRecoverAtSelfEnd;
        return this;
    }

    public bool NeedRecoverAtSelfEnd()
    {
        return needRecoverAtSelfEnd;
    }

    public HWTween SetBackGroundRunning(bool isBackGround)
    {
        // Among the shown code, this flag is only read by
        // HWTweenEngine.HasFrontGroundTweenRunning.
        isBackGroundRunning = isBackGround;
        return this;
    }

    public bool IsBackGroundRunning()
    {
        return isBackGroundRunning;
    }

    public override string ToString()
    {
        var str = $"tweenType[{tweenType}] delay[{delay}] duration[{duration}] playedTime[{playedTime}] needRecoverAtSelfEnd[{needRecoverAtSelfEnd}] isBackGroundRunning[{isBackGroundRunning}]";
        return str;
    }
}
