/// <summary>
/// Checks, before playing, whether the device can play a source's audio.
/// </summary>
public class PlayUtil
{
    /// <summary>Histen (AAC SWS) audio that the device cannot play: Utils shows AACNotSurpport.</summary>
    private const int AAC_NOT_SUPPORT = 80003;

    /// <summary>Dolby audio that the device cannot play: Utils shows DolbyNotSurpport.</summary>
    private const int DOLBY_NOT_SUPPORT = 80004;

    /// <summary>
    /// Returns 0 when the source can be played, AAC_NOT_SUPPORT when it carries Histen audio and the
    /// device has no Histen, DOLBY_NOT_SUPPORT when it carries Dolby audio and the device has no
    /// Dolby. The platform answers each question.
    /// </summary>
    public static int SupportHistenOrDolby(LanroVel.VolumeSourceInfo volumeSourceInfo)
    {
        AbstractPlatformUtils platformUtils = AbstractPlatformUtils.GetPlatformUtils();
        if (platformUtils.IsSupport(AbstractPlatformUtils.ISVODAACSWS, volumeSourceInfo)
            && !platformUtils.IsSupport(AbstractPlatformUtils.ISSUPPORTHISTEN))
        {
            return AAC_NOT_SUPPORT;
        }

        if (platformUtils.IsSupport(AbstractPlatformUtils.ISVODDOLBY, volumeSourceInfo)
            && !platformUtils.IsSupport(AbstractPlatformUtils.ISDEVICESUPPORDOLBY))
        {
            return DOLBY_NOT_SUPPORT;
        }

        return 0;
    }
}
