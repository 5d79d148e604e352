/// <summary>
/// 描述EventDispatcher中的方法，通过调用方法，注册、删除、分发等事件
/// </summary>
public interface IEventDispatcher
{
    /// <summary>
    /// Listeners are keyed by MyEventType, and each one matches the EventDelegate signature taking
    /// IEventParams.
    /// </summary>
    void AddEventListener(MyEventType aEventType, EventDelegate aEventDelegate);

    bool HasEventListener(MyEventType aEventType);

    void RemoveEventListener(MyEventType aEventType, EventDelegate aEventDelegate);

    void RemoveAllEventListeners();
    /// <summary>
    /// IE has the type that each EventDelegate receives.
    /// </summary>
    bool DispatchEvent(MyEventType aEventType, IEventParams IE);
}
