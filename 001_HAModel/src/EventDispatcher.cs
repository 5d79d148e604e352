/*
 * Keeps a map from each event type to its listener delegates and calls them when that event is
 * dispatched, with Instance giving a lazily created shared dispatcher. Adding ignores duplicate
 * delegates, and removing a type's last delegate drops the type. So every stored list holds at
 * least one delegate, and HasEventListener reports whether anyone is listening. Dispatch passes
 * one IEventParams payload to each listener in registration order; the Once variants then drop the
 * whole type.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 单例模式实现
/// </summary>
public class EventDispatcher : IEventDispatcher
{
    /// <summary>
    /// The constructor is public, so a separately created dispatcher keeps its own map, apart from
    /// Instance.
    /// </summary>
    public EventDispatcher() { }
    private static EventDispatcher instance;

	public static EventDispatcher Instance
	{
		get
		{
			instance = instance ?? new EventDispatcher();
			return instance;
		}
	}
    //事件存储器
    private Dictionary<MyEventType, List<EventDelegate>> eventDic = new Dictionary<MyEventType, List<EventDelegate>>();
    //直接添加键值对
    public void AddEventListener(MyEventType aEventType, EventDelegate aEventDelegate)
    {
        if (eventDic == null)
        {
            eventDic = new Dictionary<MyEventType, List<EventDelegate>>();
        }
        if (eventDic.ContainsKey(aEventType))
        {
            if (!eventDic[aEventType].Contains(aEventDelegate))
            {
                eventDic[aEventType].Add(aEventDelegate);
            }
        }
        else
        {
            List<EventDelegate> tempList = new List<EventDelegate>();
            tempList.Add(aEventDelegate);
            eventDic.Add(aEventType, tempList);
        }
    }

    public bool HasEventListener(MyEventType aEventType)
    {
        return eventDic.ContainsKey(aEventType) ? true : false;
    }
    //移除指定的事件监听器
    public void RemoveEventListener(MyEventType aEventType, EventDelegate aEventDelegate)
    {
        if (eventDic.ContainsKey(aEventType) && eventDic[aEventType].Contains(aEventDelegate))
        {
            eventDic[aEventType].Remove(aEventDelegate);
            if (eventDic[aEventType].Count == 0)
            {
                eventDic.Remove(aEventType);
            }
        }
    }
    //移除一类事件
    public void RemoveEventListener(MyEventType aEventType)
    {
        if (eventDic.ContainsKey(aEventType))
        {
            eventDic.Remove(aEventType);
        }
    }
    //移除所有事件
    public void RemoveAllEventListeners()
    {
        eventDic.Clear();
    }
    //触发一种类型的事件并抛入此事件参数
    public bool DispatchEvent(MyEventType aEventType, IEventParams IE)
    {
        // Returns true whenever the type had listeners. An exception thrown by a listener leaves
        // the loop, and the remaining listeners are not called.
        bool aBool = false;
        if (eventDic.ContainsKey(aEventType) && eventDic[aEventType] != null)
        {
            // The loop runs over a copy, so listeners added or removed for the same event while it
            // runs take effect from the next dispatch.
            foreach (EventDelegate aEventDelegate in new List<EventDelegate>(eventDic[aEventType]))
            {
                aEventDelegate(IE);
            }
            aBool = true;
        }
        return aBool;
    }
    //触发一种类型的事件
    public bool DispatchEvent(MyEventType aEventType)
    {
        // Listeners receive null as the payload here, so they must check it before casting.
        return DispatchEvent(aEventType, null);
    }
    public bool DispatchEventOnce(MyEventType aEventType, IEventParams IE)
    {
        bool aBool = false;
        if (eventDic.ContainsKey(aEventType) && eventDic[aEventType] != null)
        {
            foreach (EventDelegate aEventDelegate in new List<EventDelegate>(eventDic[aEventType]))
            {
                aEventDelegate(IE);
            }
            // Removes every listener of the type, including any that were added while the
            // listeners ran.
            RemoveEventListener(aEventType);
            aBool = true;
        }
        return aBool;
    }
    public bool DispatchEventOnce(MyEventType aEventType)
    {
        return DispatchEventOnce(aEventType, null);
    }
    public void OnApplicationQuit()
    {
        eventDic.Clear();
    }
}
