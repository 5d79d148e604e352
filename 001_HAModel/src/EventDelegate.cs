/// <summary>
///     事件分发器 中方法执行的 委托类型
/// </summary>
/// <param name="IE"> 事件参数 </param>
public delegate void EventDelegate(
    IEventParams IE
);
