/*
 * Pairs an action with the data object it is later called with.
 */
using System;

public class LoomTask
{
    public Action<object> Action
    {
        get;
        set;
    }

    public object Data
    {
        get;
        set;
    }
}
