/*
 * Gives the app one static entry point to whichever player is current. Init picks the shared
 * OriginMediaPlayer for local files or assets, or builds a new DmpPlayer for network sources,
 * releasing any previous player first. Almost every other method checks PlayerNotNull before
 * forwarding to the current MediaPlayerBase. When no player or Java object exists, the method logs
 * and returns a fixed fallback value, so Init must run before these calls do anything.
 */
using LanroVel;
using Model;
using UnityEngine;
public class HVRPlayer : MonoBehaviour
{
    /// <summary>
    /// The origin media player
    /// </summary>
    private static readonly OriginMediaPlayer OriginMediaPlayer = new OriginMediaPlayer();

    private static MediaPlayerBase mediaPlayer;

    /// <summary>
    /// Holds the last network player that Init created; mediaPlayer points to the same object while
    /// it is current.
    /// </summary>
    private static DmpPlayer dmpPlayer;

    public static void StartDmpService()
    {
        DmpPlayer.StartDmpService();
    }

    public static void Init(bool isLocalPlayer, string mediaPath, DmpMsgListenerBase listener = null, int history = 0, LanroVel.GetLicenseTrigger trigger = null, int bufferSize = 40)
    {
        VRLogger.LogDebug("<HVRPlayer>: Start: isLocalPlayer:" + isLocalPlayer + ", path:" + mediaPath);
        // The current mediaPlayer is checked and released before reuse, whichever kind it is,
        // since Release always acts on the current mediaPlayer.
        if (isLocalPlayer)
        {
            if (mediaPlayer != null)
            {
                VRLogger.LogDebug("<HVRPlayer> Init mediaPlayer is not null,now release");
                Release();
            }
            mediaPlayer = OriginMediaPlayer;
            if (mediaPath.Contains("/"))
            {
                mediaPath = "file://" + mediaPath;
            }
        }
        else
        {
            if (mediaPlayer != null)
            {
                VRLogger.LogDebug("<HVRPlayer> Init mediaPlayer is not null,now release");
                Release();
            }
            // Each network Init creates a new DmpPlayer with the given DRM trigger, start point
            // and buffer size.
            dmpPlayer = new DmpPlayer(trigger, history, bufferSize);
            mediaPlayer = dmpPlayer;
        }

        // Both kinds of player are then initialised the same way, with the possibly rewritten path
        // and the listener.
        mediaPlayer.Init(mediaPath, listener);
        VRLogger.Log("[HVRPlayer]:Init mediaPlayer .");
    }

    public static bool PlayerNotNull(string method="",bool debug=true)
    {
        // True only when the wrapper and its underlying Java player both exist. A DmpPlayer after
        // Release has a null MediaPlayer and so fails here. Passing debug as false suppresses the
        // warnings.
        bool isSuccess = mediaPlayer != null && mediaPlayer.MediaPlayer != null;
        if (isSuccess == false && debug == true)
        {
            VRLogger.LogWarning("<HVRPlayer>: call method FAILED!!! method name: " + method);
            if (mediaPlayer == null)
            {
                VRLogger.LogWarning("<HVRPlayer>: This mediaPlayer not exsit!!!  ");
            }
            else if (mediaPlayer.MediaPlayer == null)
            {
                VRLogger.LogWarning("<HVRPlayer>: This mediaPlayer.MediaPlayer not exsit!!!  ");
            }
        }
        return isSuccess;
    }
    /// <summary>
    /// Gets the state of the current.
    /// </summary>
    /// <returns>The current state.</returns>
    public static MediaPlayerBase.PlayerState GetCurrentState()
    {
        if (PlayerNotNull("GetCurrentState"))
        {
            return mediaPlayer.GetCurrentPlayerState();
        }
        VRLogger.LogWarning("<HVRPlayer>: GetCurrentState return PlayerState.Released instead of true value");
        return MediaPlayerBase.PlayerState.Released;
    }

    public static void ChangeMovieType(PluginInterface.MovieType movieType)
    {
        PluginInterface.ChangeMovieType(movieType);
    }
    public static void Start()
    {
        if (PlayerNotNull("start"))
        {
            VRLogger.Log("<HVRPlayer>: call start ");
            // Start maps to Resume, so each player's own Resume rules apply here, such as
            // DmpPlayer rebuilding itself when stopped.
            mediaPlayer.Resume();
        }
    }

    public static void Stop()
    {
        if (PlayerNotNull("stop"))
        {
            VRLogger.Log("<HVRPlayer>: call stop ");
            mediaPlayer.Stop();
        }
    }

    public static void DealWithError()
    {
        if (PlayerNotNull("dealWithError"))
        {
            VRLogger.Log("<HVRPlayer>: call dealWithError ");
            mediaPlayer.DealWithError();
        }
    }

    public static void Pause()
    {
        if (PlayerNotNull("pause"))
        {
            VRLogger.Log("<HVRPlayer>: call pause ");
            mediaPlayer.Pause();
        }
    }

    public static void PauseBackground()
    {
        if (PlayerNotNull("pause Background"))
        {
            VRLogger.Log("<HVRPlayer>: call pause Background ");
            mediaPlayer.PauseBackground();
        }
    }

    public static void Seek(int timeMilli)
    {
        if (PlayerNotNull("seek"))
        {
            VRLogger.Log("<HVRPlayer>: call seek ");
            mediaPlayer.Seek(timeMilli);
        }
    }

    public static void SetLoop(bool loop)
    {
        if (PlayerNotNull("SetLoop"))
        {
            mediaPlayer.SetLoop(loop);
        }
    }

    public static void Release()
    {
        if (PlayerNotNull("release"))
        {
            VRLogger.Log("<HVRPlayer>: release ");
            // Stops before releasing. The mediaPlayer field keeps its reference after this call.
            mediaPlayer.Stop();
            mediaPlayer.Release();
        }
    }

    public static int GetDuration()
    {
        // Uses debug false, so a missing player returns 0 without a warning.
        if (PlayerNotNull("GetDuration",false))
        {
            return mediaPlayer.GetDuration();
        }
        return 0;
    }

    public static int GetCurrentPosition()
    {
        if (PlayerNotNull("GetCurrentPositon",false))
        {
            return mediaPlayer.GetCurrentPositon();
        }
        return 0;
    }

    public static int GetVideoWidth()
    {
        if (PlayerNotNull("GetVideoWidth"))
        {
            VRLogger.Log("<HVRPlayer>: GetVideoWidth ");
            return mediaPlayer.GetVideoWidth();
        }
        VRLogger.LogWarning("<HVRPlayer>: GetVideoWidth return 16 instead of true value");
        return 16;
    }

    public static int GetVideoHeight()
    {
        if (PlayerNotNull("GetVideoHeight"))
        {
            VRLogger.Log("<HVRPlayer>: GetVideoHeight ");
            return mediaPlayer.GetVideoHeight();
        }
        VRLogger.LogWarning("<HVRPlayer>: GetVideoHeight return 9 instead of true value");
        return 9;
    }

    public static int SetProperties(string propertiesName, int propertiesValue)
    {
        if (PlayerNotNull("SetProperties"))
        {
            VRLogger.Log("<HVRPlayer>: SetProperties :" + propertiesName + "," + propertiesValue);
            return mediaPlayer.SetProperties(propertiesName, propertiesValue);
        }
        VRLogger.Log("<HVRPlayer>: SetProperties  return 'null' instead ");
        // With no player, nothing is sent and 0 is returned.
        return 0;
    }

    public static string GetProperties(string propertiesName)
    {
        if (PlayerNotNull("GetProperties"))
        {
            string value= mediaPlayer.GetProperties(propertiesName);
            VRLogger.Log("<HVRPlayer>: GetProperties :" + propertiesName + ",result:"+value);
            return mediaPlayer.GetProperties(propertiesName);
        }
        VRLogger.Log("<HVRPlayer>: GetProperties  return 'null' instead ");
        // Without a player the result is an empty string, which GetVideoInfoFps then returns as
        // well.
        return string.Empty;
    }

    public static string GetVideoInfoFps()
    {
        VRLogger.Log("<HVRPlayer>: getVideoInfoFPS ");
        return HVRPlayer.GetProperties("VIDEO_INFO_FPS");
    }

    public static string GetDownloadSpeed()
    {
        VRLogger.Log("<HVRPlayer>: getDownloadSpeed ");
        // The player is checked before DOWNLOAD_SPEED is read, so without one the result is "0"
        // rather than the empty string GetProperties would give.
        if (HVRPlayer.PlayerNotNull("GetBufferPercent"))
        {
            return HVRPlayer.GetProperties("DOWNLOAD_SPEED");
        }
        VRLogger.LogWarning("<HVRPlayer>: GetDownloadSpeed return '0' instead");
        return "0";
    }

    public static string GetBufferPercent()
    {
        if (PlayerNotNull("GetBufferPercent"))
        {
            return mediaPlayer.GetBufferPercent();
        }
        VRLogger.LogWarning("<HVRPlayer>: GetBufferPercent return '0' instead");
        return "0";
    }

    public static int GetVideoHeightByBitrate(int bitrate)
    {
        // This method has no PlayerNotNull guard, nor do GetVideoWidthByBitrate and OpenAutoRate.
        // Init must already have set mediaPlayer, or the call throws a NullReferenceException.
        int result = mediaPlayer.GetVideoHeightByBitrate(bitrate);
        VRLogger.Log("<HVRPlayer>: getVideoHeightByBitrate :" + result);
        return result;
    }

    public static int GetVideoWidthByBitrate(int bitrate)
    {
        int result = mediaPlayer.GetVideoWidthByBitrate(bitrate);
        VRLogger.Log("<HVRPlayer>: GetVideoWidthByBitrate :" + result);
        return result;
    }
    public static int[] GetBitRates()
    {
        if (PlayerNotNull("GetBitRates"))
        {
            VRLogger.Log("<HVRPlayer>: GetBitRates ");
            return mediaPlayer.GetBitRates();
        }
        VRLogger.Log("<HVRPlayer>: GetBitRates  return 'null' instead ");
        // Without a player the result is null, so callers must check it before reading the rates.
        return null;
    }
    public static int OpenAutoRate(bool openAuto)
    {
        VRLogger.Log("<HVRPlayer>:SetProperties :" +(openAuto ? "PE_SWITCH_MODE_AUTO":"PE_SWITCH_MODE_MANUAL"));
        return mediaPlayer.OpenAutoRate(openAuto);
	}

    public static void CleanFrame()
    {
        // Only the wrapper is checked, not its Java player, so this still reaches CleanFrame after
        // a release.
        if (mediaPlayer != null)
        {
            VRLogger.Log("<HVRPlayer>: CleanFrame!");
            mediaPlayer.CleanFrame();
        }
        else
        {
            VRLogger.LogWarning("<HVRPlayer>: call CleanFrame FAILED cause the mediaplayer not exsit!!!");
        }
    }

    public static void SetSurface()
    {
        if (PlayerNotNull("SetSurface"))
        {
            VRLogger.Log("<HVRPlayer>: SetSurface ");
            // For a DmpPlayer this also creates the Rect reference that its Release later deletes.
            mediaPlayer.SetSurface();
        }
        else
        {
            VRLogger.Log("<HVRPlayer>: SetSurface  return 'null' instead ");
        }
    }
    
}
