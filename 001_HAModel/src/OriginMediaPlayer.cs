/*
 * Wraps Android's own android.media.MediaPlayer for local playback, and HVRPlayer reuses one
 * instance across every local Init. The constructor assigns the standard listener type names and
 * creates the Java player once. Init then resets the player, sets either an app asset or a file
 * path as the source, attaches the native surface and prepares. Any failure along the way is
 * reported to the listener as an error message rather than thrown.
 */
using System;
using UnityEngine;

public class OriginMediaPlayer : MediaPlayerBase
{
    private const string MEDIA_PLAYER_CLASS_STRING = "android.media.MediaPlayer";
    public OriginMediaPlayer()
    {
        #region listenerKey 跟android demo保持一致

        onSeekCompleteListenerMethodString = "setOnSeekCompleteListener";

        onPreparedListenerClassString = "android.media.MediaPlayer$OnPreparedListener";

        onBufferingUpdateListenerClassString = "android.media.MediaPlayer$OnBufferingUpdateListener";

        onCompletionListenerClassString = "android.media.MediaPlayer$OnCompletionListener";

        onErrorListenerClassString = "android.media.MediaPlayer$OnErrorListener";

        onInfoListenerClassString = "android.media.MediaPlayer$OnInfoListener";

        onSeekCompleteListenerClassString = "android.media.MediaPlayer$OnSeekCompleteListener";

        onVideoSizeChangedListenerClassString = "android.media.MediaPlayer$OnVideoSizeChangedListener";
        #endregion

        CreatPlayer();
    }
    protected override void InstantiatePlayer()
    {
        MediaPlayer = new AndroidJavaObject(MEDIA_PLAYER_CLASS_STRING);
    }
    
    public override void Init(string mediaPathOrName, DmpMsgListenerBase listener)
    {
        // Reset runs outside the try block, so an exception there reaches the caller rather than
        // the listener.
        Reset();
        VRLogger.LogDebug(" OriginMediaPlayer Init mediaPathOrName : "+ mediaPathOrName);
        try
        {
            base.Init(mediaPathOrName, listener);
            if (!mediaPathOrName.Contains("/"))
            {
                VRLogger.LogDebug(" OriginMediaPlayer Init use AssetsPlayer");
                AssetsFileDescriptorPlayer(mediaPathOrName);
            }
            else
            {
                VRLogger.LogDebug(" OriginMediaPlayer Init use MediaPlayer");
                MediaPlayer.Call("setDataSource", new object[] { mediaPathOrName });
            }
            SetSurface();

            base.Prepare();
        }
        catch (Exception)
        {
            // Failures from base setup, source selection, surface attachment or prepare all end
            // here and are reported to the listener instead of being thrown.
            dmpMsgListener.onMessage(PlayerCallBack.MSG_ERROR, -1, -1, "start error");
        }
    }

    private  void AssetsFileDescriptorPlayer(string videoName)
    {
        AndroidJavaClass pluginclzz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = pluginclzz.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject assetManager = activity.Call<AndroidJavaObject>("getAssets");
        // An asset can sit inside the package file, so its descriptor is shared, and the start
        // offset and length mark where this asset's bytes lie. setDataSource takes all three.
        AndroidJavaObject assetFileDesc = assetManager.Call<AndroidJavaObject>("openFd", new System.Object[] { videoName });
        long startOffset = assetFileDesc.Call<long>("getStartOffset");
        long length = assetFileDesc.Call<long>("getLength");
        MediaPlayer.Call("setDataSource",
            assetFileDesc.Call<AndroidJavaObject>("getFileDescriptor"), startOffset, length);

        VRLogger.LogDebug(" MediaPlayer setDataSource  getFileDescriptor ");
        // If openFd or any later call throws, these Dispose calls are skipped and the exception
        // goes to the catch block in Init.
        pluginclzz.Dispose();
        assetFileDesc.Dispose();
        activity.Dispose();
        assetManager.Dispose();
    }
    public override void SetSurface()
    {
        PluginInterface.StartUpdateTexture();
        System.IntPtr surface = PluginInterface.GetSurface();
        // Unlike DmpPlayer, only the surface is passed, through a raw JNI call with the setSurface
        // signature.
        JavaObjectExtend.CallVoidMethod(MediaPlayer, "setSurface", "(Landroid/view/Surface;)V", new jvalue[]
        {
            new jvalue
            {
                l = surface
            }
        });
    }

    public override void Seek(int position)
    {
        MediaPlayer.Call("seekTo", new object[]
        {
            position
        });
        if (MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Stoped)
        {
            base.Resume();
            OnEndSeek();
        }
    }

    public override void Release()
    {
        // Reset runs before the base release, just as it does at the start of Init.
        Reset();

        base.Release();
    }

    public override void DealWithError()
    {
        Release();
    }

}
