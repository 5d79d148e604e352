/// <summary>
/// Voice and action feedback events. The value is sent as a PlayEventActionScene, so Videoplay (0)
/// is reported as a click.
/// </summary>
public enum EventVoiceType
{
    Videoplay = 0
}
