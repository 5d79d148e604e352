/*
 * Four internal key states, implicitly numbered 0 to 3 in order.
 */
namespace HVRCORE
{
	/// <summary>
	/// 键位状态
	/// </summary>
    internal enum KeyStatus
    {
        KeyDown,
        KeyUp,
        KeyPressed,
        KeyRelease,
    }
}
