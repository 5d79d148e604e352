/*
 * Defines the payload objects handed to event listeners. Each type implements IEventParams and
 * carries one or a few public fields set by its constructor. A listener receives the IEventParams
 * reference and casts it to the type the sender used. Most of these are classes, but
 * ViewPiarEventParam, ActionEventParam and OpenViewEventParam are structs, so passing one as
 * IEventParams boxes a copy of it.
 */
using System;
using UnityEngine;

public class BoolEventParam : IEventParams
{
    /// <summary>
    /// Defaults to true both here and in the constructor, so new BoolEventParam() carries true.
    /// </summary>
    public bool value = true;
    public BoolEventParam(bool value = true)
    {
        this.value = value;
    }
}
public class FloatEventParam : IEventParams
{
    public float value = 0;
    public FloatEventParam(float value = 0f)
    {
        this.value = value;
    }
}
public class LongEventParam : IEventParams
{
    public long value = 0;
    public LongEventParam(long value = 0L)
    {
        this.value = value;
    }
}
public class StringArrEventParam : IEventParams
{
    public string[] value;

    /// <summary>
    /// Because of params, new StringArrEventParam("a", "b") stores a two-element array, a call with
    /// no arguments stores an empty array, and an explicit null stores null.
    /// </summary>
    public StringArrEventParam(params string[] value)
    {
        this.value = value;
    }
}
public class StringLongEventParam : IEventParams
{
    public string stringValue;
    public long longValue;
    public StringLongEventParam(string stringValue, long longValue)
    {
        this.stringValue = stringValue;
        this.longValue = longValue;
    }
}
public class ObjectEventParam : IEventParams
{
    public object value;
    public ObjectEventParam(object value = null)
    {
        this.value = value;
    }
}
public class EnumEventParam : IEventParams
{
    public Enum value;
    public EnumEventParam(Enum value = null)
    {
        this.value = value;
    }
}

public class AddPlayEventParam : IEventParams
{
    public PlayStatusEnum value;
    public AddPlayEventParam(PlayStatusEnum value)
    {
        this.value = value;
    }
}
public class GenericEventParam<T> : IEventParams
{
    public T value;
    public GenericEventParam(T value)
    {
        this.value = value;
    }
}
public struct ViewPiarEventParam : IEventParams
{
    public AllView from;
    public AllView to;
    public ViewPiarEventParam(AllView from, AllView to)
    {
        this.from = from;
        this.to = to;
    }
}

public struct ActionEventParam : IEventParams
{
    /// <summary>
    /// Defaults to null, so a listener must check it before invoking it.
    /// </summary>
    public Action value;
    public ActionEventParam(Action value = null)
    {
        this.value = value;
    }
}
public struct OpenViewEventParam : IEventParams
{
    public Action Action;
    public AllView OpenView;
    public Model.Intent Intent;
    public bool fromBackPull;
    public IEventParams param;
    /// <summary>
    /// The caller must always supply an Intent. The view defaults to AllView.None, and param can
    /// carry a further nested payload for the view being opened.
    /// </summary>
    public OpenViewEventParam(Model.Intent intent, AllView aView = AllView.None, IEventParams param = null, Action action = null, bool fromBackPull = false)
    {
        this.OpenView = aView;
        this.Action = action;
        this.fromBackPull = fromBackPull;
        this.param = param;
        this.Intent = intent;
    }

}

public class FilterViewDataParam : IEventParams
{
    public string categoryid;
    public string filterid;
    public string itemid;
    public FilterViewDataParam(string categoryid, string filterid, string itemid)
    {
        this.categoryid = categoryid;
        this.filterid = filterid;
        this.itemid = itemid;
    }
}

public class EnterViewDataParam : IEventParams
{
    public BaseEnterViewParam value;
    public EnterViewDataParam(BaseEnterViewParam data)
    {
        this.value = data;
    }
}
