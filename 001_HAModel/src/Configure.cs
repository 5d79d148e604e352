/// <summary>
/// Holds one shared constant, the network status check interval, set to the float 5.
/// </summary>
public class Configure
{
	public const float NetStatusCheckInterval = 5f;
}
