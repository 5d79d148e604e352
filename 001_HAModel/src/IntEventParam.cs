/// <summary>
/// An int passed through EventDispatcher, for example an episode index or an action scene.
/// </summary>
public class IntEventParam : IEventParams
{
    public int value = 0;
    public IntEventParam(int value)
    {
        this.value = value;
    }
}
