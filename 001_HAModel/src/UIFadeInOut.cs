using System;
using UnityEngine;

/// <summary>
/// In fades to clear (alpha 0), Out fades to black (alpha 1).
/// </summary>
public enum in_Out
{
    In,
    Out
}
/// <summary>
/// 页面渐黑/渐明处理
/// </summary>
public class UIFadeInOut : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the last instance to wake and stays null until one does.
    /// </summary>
    public static UIFadeInOut instance;

    Material material;

    public HWTween alphaTween;//fade效果

    private const string TAG = "[FadeTween]:";

    Action startActionCache;
    Action endActionCache;

    private void Awake()
    {
        instance = this;
        // sharedMaterial is changed in place, so every renderer that uses this material fades with
        // it.
        material = transform.GetComponent<Renderer>().sharedMaterial;
        // Starts fully black at render queue 3100.
        Init();
        // Placeholder tween that gives SetInOut something to stop on its first call. It fades the
        // black to clear over one second, so a view opened with no fade of its own (the
        // agreement at start) is seen.
        alphaTween = material.AlphaTo(1, 0);
    }
    /// <summary>
    /// 外部调动SetInOut传入参数(默认时间1秒)，可实现对应的渐入渐出方法
    /// </summary>
    /// <param name="inout">枚举类型（渐入/渐出）</param>
    /// <param name="startAction">Action开始</param>
    /// <param name="endAction">Action结束</param>
    /// <param name="duration">用于定义持续时间为动态（外部传值）</param>
    public void SetInOut(in_Out inout, Action startAction = null, Action endAction = null, float duration = 1, bool setBackgroudRun = false)
    {
        if (alphaTween != null)
        {
            // Only one fade runs at a time; a new call stops the old tween, and the old tween's
            // end action is not called.
            alphaTween.Stop();
            alphaTween = null;
        }

        // Example: In with duration 2 takes the _trans value from its current value down to 0 over
        // 2 seconds.
        alphaTween = material.AlphaTo(duration, inout == in_Out.In ? 0 : 1);

        if (setBackgroudRun)
        {
            alphaTween.SetBackGroundRunning(true);
        }

        if (startAction != null)
        {
            // Logging wrappers are cached in fields and passed to the tween; a null action still
            // gets a wrapper that only logs.
            startActionCache = () =>
            {
                VRLogger.Log(TAG + inout + ",start action begin");
                startAction();
                VRLogger.Log(TAG + inout + ",start action over");
            };
        }
        else
        {
            startActionCache = () =>
            {
                VRLogger.Log(TAG + inout + ",start with no action");
            };
        }

        alphaTween.SetOnStart(startActionCache);

        if (endAction != null)
        {
            endActionCache = () =>
            {
                VRLogger.Log(TAG + inout + ",end action begin");
                endAction();
                VRLogger.Log(TAG + inout + ",end action over");
            };

        }
        else
        {
            endActionCache = () =>
            {
                VRLogger.Log(TAG + inout + ",end with no action");
            };
        }
        alphaTween.SetOnEnd(endActionCache);
    }
    /// <summary>
    /// 对应为全黑场景（RenderQueue值为1000遮盖）
    /// 3000遮盖头盔等设备模型
    /// </summary>
    /// <param name="layer">layer代表渲染队列</param>
    public void SetLayer(int layer)
    {
        material.renderQueue = layer;
    }
    /// <summary>
    /// 设置渐入渐出 (0:亮；1:黑)
    /// </summary>
    /// <param name="alpha"></param>
    public void SetAlpha(float alpha)
    {
        material.SetFloat("_trans", alpha);
    }
    /// <summary>
    /// 初始化为全黑并设置渲染队列
    /// </summary>
    public void Init()
    {
        material.SetFloat("_trans", 1);
        SetLayer(3100);
    }

    /// <summary>
    /// 渐入渐出工具方法
    /// </summary>
    /// <param name="beforeToBlack">渐入到全黑之前</param>
    /// <param name="afterToBalckEnd">渐入到全黑之后</param>
    /// <param name="beforeToBright">渐出，从全黑到全亮之前</param>
    /// <param name="afterToBrightEnd">渐出，从全黑到全亮之后</param>
    public void DoOutAndIn(Action beforeToBlack, Action afterToBalckEnd, Action beforeToBright, Action afterToBrightEnd)
    {
        // The fade to black is chained to the fade back in, so the bright fade starts only from
        // inside the black fade's end callback.
        afterToBalckEnd = SetAfterToBalckEndAction(afterToBalckEnd, beforeToBright, afterToBrightEnd);
        SetInOut(in_Out.Out, beforeToBlack, afterToBalckEnd);
    }


    /// <summary>
    /// 渐入渐出工具方法
    /// </summary>
    /// <param name="beforeToBlack">渐入到全黑之前</param>
    /// <param name="afterToBalckEnd">渐入到全黑之后</param>
    /// <param name="beforeToBright">渐出，从全黑到全亮之前</param>
    /// <param name="afterToBrightEnd">渐出，从全黑到全亮之后</param>
    public void DoOutWaitIn(Action beforeToBlack, Action afterToBalckEnd, Action beforeToBright, Action afterToBrightEnd, float waitTime)
    {
        // After going black, a second Out tween with duration waitTime holds the screen at black,
        // and only its end starts the fade back in.
        afterToBalckEnd = SetAfterToBalckEndWaitAction(afterToBalckEnd, beforeToBright, afterToBrightEnd, waitTime);
        SetInOut(in_Out.Out, beforeToBlack, afterToBalckEnd);
    }

    /// <summary>
    /// 设置afterToBalckEnd的委托
    /// </summary>
    /// <param name="afterToBalckEnd"></param>
    /// <param name="beforeToBright"></param>
    /// <param name="afterToBrightEnd"></param>
    /// <returns></returns>
    private Action SetAfterToBalckEndAction(Action afterToBalckEnd, Action beforeToBright, Action afterToBrightEnd)
    {
        return () =>
        {
            if (afterToBalckEnd != null)
            {
                afterToBalckEnd();
            }
            SetInOut(in_Out.In, beforeToBright, afterToBrightEnd);
        };
    }

    /// <summary>
    /// 设置afterToBalckEnd等待时间后执行的委托
    /// </summary>
    /// <param name="afterToBalckEnd"></param>
    /// <param name="beforeToBright"></param>
    /// <param name="afterToBrightEnd"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    private Action SetAfterToBalckEndWaitAction(Action afterToBalckEnd, Action beforeToBright, Action afterToBrightEnd, float time)
    {
        return () =>
        {
            if (afterToBalckEnd != null)
            {
                afterToBalckEnd();
            }
            // Example: waitTime 0.5 means black in 1 s, held black for 0.5 s, then bright in 1 s.
            SetInOut(in_Out.Out, null, SetAfterToBalckEndAction(null, beforeToBright, afterToBrightEnd), time);
        };
    }
}
