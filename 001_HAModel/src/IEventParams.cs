/// <summary>
/// The payload that EventDispatcher hands to every EventDelegate. It has no members;
/// listeners cast it back to the wrapper type the sender used (IntEventParam, StringEventParam, ...).
/// </summary>
public interface IEventParams
{
}
