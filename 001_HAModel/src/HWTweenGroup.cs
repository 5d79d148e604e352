/*
 * Collects tweens and runs its end callbacks once the number of tween OnEnd calls reaches the
 * number of tweens added. AddTween appends a counting handler to each tween's end listeners. onEnd
 * runs whenever the count matches, while onEndRunOnce is cleared after it runs. Only Reset clears
 * the list, the count and both callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HWTweenGroup
{
    private List<HWTween> tweenList = new List<HWTween>();

    private Action onEnd;

    /// <summary>
    /// 仅执行一次OnEnd
    /// </summary>
    private Action onEndRunOnce;

    /// <summary>
    /// tween回调计数，结束调用一次OnEndRunOnce回调
    /// </summary>
    private int onTweenCallbackCount;

    public HWTweenGroup()
    {
        
    }

    private void OnTweenEndCallback()
    {
        // With three tweens added, the callbacks fire on the third OnEnd. A tween removed through
        // Stop never calls OnEnd, so the count then never reaches the total.
        onTweenCallbackCount++;
        if (onTweenCallbackCount == tweenList.Count)
        {
            OnEnd();
        }
    }

    private void OnEnd()
    {
        if (onEnd != null)
        {
            onEnd();
        }

        if (onEndRunOnce != null)
        {
            onEndRunOnce();
            // Cleared after use, so a later match only runs onEnd unless SetOnEndRunOnce is called
            // again.
            onEndRunOnce = null;
        }
    }

    public void Reset()
    {
        // The counting handler stays registered on the tweens that were held, so any of them
        // ending later still adds to the new count.
        tweenList.Clear();
        onEnd = null;
        onEndRunOnce = null;
        onTweenCallbackCount = 0;
    }

    public void Merge(HWTweenGroup tweenGroup)
    {
        if(tweenGroup == null || tweenGroup.tweenList.Count == 0) return;
        
        for (int i = 0; i < tweenGroup.tweenList.Count; i++)
        {
            // AddTween registers another handler on each tween, so a merged tween reports its end
            // to both groups.
            AddTween(tweenGroup.tweenList[i]);
        }
    }

    public void AddTween(HWTween tween)
    {
        tweenList.Add(tween);
        tween.RegristerOnEnd(OnTweenEndCallback);
    }
    
    public void SetOnEnd(Action onEnd)
    {
        this.onEnd = onEnd;
    }

    public void SetOnEndRunOnce(Action onEndRunOnce)
    {
        this.onEndRunOnce = onEndRunOnce;
    }

    public void Recover()
    {
        for (int i = 0; i < tweenList.Count; i++)
        {
            tweenList[i].Recover();
        }
    }

}
