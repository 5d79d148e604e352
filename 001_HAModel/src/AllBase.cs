/*
 * Forwards Unity's Awake, Start, OnEnable and OnDisable messages to empty virtual hooks for
 * subclasses to override; OnApplicationQuit and OnDestroy are themselves virtual and are
 * overridden directly.
 */
using UnityEngine;

/// <summary>
/// 所有模型的基类
/// 只能在这个类子类中使用各种生命周期方法
/// </summary>
public abstract class AllBase : MonoBehaviour
{

    protected AllBase() { }

    protected void Awake()
    {
        OnAwakeEvent();
    }

    protected virtual void OnAwakeEvent()
    {
    }

    protected void Start()
    {
        OnStartEvent();
    }

    protected virtual void OnStartEvent()
    {
    }

    protected void OnEnable()
    {
        OnEnableEvent();
    }

    protected virtual void OnEnableEvent()
    {
    }

    protected void OnDisable()
    {
        OnDisableEvent();
    }

    protected virtual void OnDisableEvent()
    {
    }

    protected virtual void OnApplicationQuit()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
