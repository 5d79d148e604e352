/// <summary>
/// A string passed through EventDispatcher, for example a time "HH:mm:ss" or a category id.
/// </summary>
public class StringEventParam : IEventParams
{
    public string value;
    public StringEventParam(string value)
    {
        this.value = value;
    }
}
