/// <summary>
/// 事件参数接口: the payload that EventDispatcher hands to every EventDelegate. It has no members;
/// listeners cast it back to the wrapper type the sender used (IntEventParam, StringEventParam, ...).
/// </summary>
public interface IEventParams
{
}
