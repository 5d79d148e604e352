/// <summary>
/// String constants for local video file types, written as lower-case extensions such as mp4 and
/// mkv.
/// </summary>
public class V018Type
{
	public const string MP4 = "mp4";

	public const string ThreePG = "3pg";

	public const string MKV = "mkv";

	public const string RMVB = "rmvb";
}
