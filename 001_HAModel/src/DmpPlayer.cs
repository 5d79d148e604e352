/*
 * Drives a network media player from the platform player library on Android through Unity's Java
 * bridge, as the non-local counterpart to OriginMediaPlayer that HVRPlayer.Init selects. The
 * static constructor resolves the Java factory, logging and parameter classes once. Each instance
 * then creates its Java player and pushes a fixed set of VOD buffering and connection properties,
 * plus optional history and DRM properties, before Init gives it a data source. Properties travel
 * as named Java constants with boxed values through SetProperties. Release frees both the Java
 * player and the global Rect reference that SetSurface creates.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;
public sealed class DmpPlayer : MediaPlayerBase
{

    /// <summary>
    /// Global JNI reference to the Rect passed along with the surface. IntPtr.Zero means none
    /// exists yet; Release deletes it and resets it to zero.
    /// </summary>
    private System.IntPtr rectPtr;

    private string path;

    /// <summary>
    /// Log directory, read once from the platform utilities and passed to DmpBase.open by
    /// StartDmpService.
    /// </summary>
    private static readonly string DmpLogpath;

    /// <summary>
    /// Properties queued by AddPropertiesList; SetPropertiesBeforePrepare applies them and then
    /// empties the list.
    /// </summary>
    private List<KeyValuePair<string, int>> properties;

    private static readonly AndroidJavaObject MediaFactory;

    private static readonly AndroidJavaObject DmpBase;

	private static readonly AndroidJavaObject DmpLog;

	private static readonly AndroidJavaObject HAPlayerConstantVideoType;

	private static readonly AndroidJavaObject HAPlayerConstantScaleMode;

	private static readonly AndroidJavaObject HASetParam;

	private static readonly AndroidJavaObject HAGetParam;

    private static int PE_SWITCH_MODE_AUTO;

    private static int PE_SWITCH_MODE_MANUAL;

    private const string SWITCH_BANDWIDTH_MODE = "SWITCH_BANDWIDTH_MODE";

    private const int TCP_THREADS_COUNT = 3;

    private const int REPLAY_BUFFER_SIZE = 5000;
    private const int REPLAY_STALLING_TIME = 5000;

    /// <summary>
    /// Runs once, before the first DmpPlayer is created or any static member such as
    /// StartDmpService is used, so every instance shares these Java handles and switch-mode values.
    /// </summary>
    static DmpPlayer()
	{
		MediaFactory = new AndroidJavaObject("com.galvorio.playerinterface.MediaFactory");
		DmpBase = new AndroidJavaObject("com.galvorio.dmpbase.DmpBase", new object[0]);
		DmpLog = new AndroidJavaObject("com.galvorio.dmpbase.DmpLog", new object[0]);
		HAPlayerConstantVideoType = new AndroidJavaObject("com.galvorio.playerinterface.parameter.HAPlayerConstant$VideoType");
		HAPlayerConstantScaleMode = new AndroidJavaObject("com.galvorio.playerinterface.parameter.HAPlayerConstant$ScaleMode");
		HASetParam = new AndroidJavaClass("com.galvorio.playerinterface.parameter.HASetParam");
		HAGetParam = new AndroidJavaClass("com.galvorio.playerinterface.parameter.HAGetParam");


        AndroidJavaClass another = new AndroidJavaClass("com.galvorio.PEPlayerInterface.PESwitchMode");

        PE_SWITCH_MODE_AUTO = another.GetStatic<int>("PE_SWITCH_MODE_AUTO");
        PE_SWITCH_MODE_MANUAL = another.GetStatic<int>("PE_SWITCH_MODE_MANUAL");

        DmpLogpath = AbstractPlatformUtils.GetPlatformUtils().getDmpLogPath();
    }

    //VOD用
    public DmpPlayer(LanroVel.GetLicenseTrigger trigger, int history = 0, int bufferSize = 40)
    {
        if (properties == null)
        {
            properties = new List<KeyValuePair<string, int>>();
        }
        else
        {
            properties.Clear();
        }

        #region listenerKey 跟android demo保持一致

        // These inherited fields name this library's Java listener interfaces and its
        // seek-listener setter, where OriginMediaPlayer assigns the android.media.MediaPlayer
        // equivalents. They are set before CreatPlayer runs.
        onSeekCompleteListenerMethodString = "setOnSeekListener";

        onPreparedListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnPreparedListener";

        onBufferingUpdateListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnBufferingUpdateListener";

        onCompletionListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnCompletionListener";

        onErrorListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnErrorListener";

        onInfoListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnInfoListener";

        onSeekCompleteListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnSeekListener";

        onVideoSizeChangedListenerClassString = "com.galvorio.playerinterface.DmpPlayer$OnVideoSizeChangedListener";
        #endregion

        CreatPlayer();
        // Each SetProperties call goes straight to MediaPlayer, so the Java player must already
        // exist after CreatPlayer. These VOD defaults are applied before Init sets the data
        // source.
        SetProperties("VIDEO_TYPE", HAPlayerConstantVideoType.GetStatic<int>("VOD"));
        SetProperties("SCALE_MODE", HAPlayerConstantScaleMode.GetStatic<int>("KEEP_SCALE"));
        SetProperties("DEFAULT_BUFFER_SIZE", 800);
        SetProperties("SET_BUFFERING_TIME", bufferSize);
        SetProperties("SET_THREE_TCP_THREADS", TCP_THREADS_COUNT);
        SetProperties("SET_HTTP_LONG_CONNECTION", 1);
        SetProperties("REPLAY_BUFFER_SIZE", REPLAY_BUFFER_SIZE);
        SetProperties("REPLAY_STALLING_TIME", REPLAY_STALLING_TIME);

        // The buffering parameter text is wrapped in a java.lang.String because the object
        // overload forwards its argument unchanged. The wrapper is disposed once the player has
        // taken it.
        AndroidJavaObject obj2 = new AndroidJavaObject("java.lang.String", new object[] { "15:800, Others: 4000, Window: 30000" });
        SetProperties("SET_PLAY_BUFFER_PARA", obj2);
        obj2.Dispose();
        // A history of 0 leaves HISTORY_PLAY_POINT unset; any other value is passed on as the
        // start point.
        if (history != 0)
        {
            SetProperties("HISTORY_PLAY_POINT", history);
        }
        // With a trigger, the DRM object from PlayerCA is attached before any source is set.
        // Without one, only a log line is written and no DRM property is set.
        if (trigger != null)
        {
            AndroidJavaObject obj3 = PlayerCA.GetInstance().GetPlayerPlayReady(trigger);
            SetProperties("DRM", obj3);
            obj3.Dispose();
        }
        else
        {
            VRLogger.Log("[DmpPlayer]:trigger is null.");
        }
    }
    protected override void InstantiatePlayer()
    {
        // The factory needs the Unity activity. Both using blocks release their Java handles once
        // create returns.
        using (AndroidJavaClass pluginclzz = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = pluginclzz.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                MediaPlayer = MediaFactory.CallStatic<AndroidJavaObject>("create", new object[] {
                    activity,
                    MediaFactory.GetStatic<int>("PLAYER_CODEC_MEDIACODE"),
					string.Empty
                } );
            }
        }
    }

    public override void Init(string mediaPath, DmpMsgListenerBase listener)
    {
        // The order is base setup, then data source, then prepare. The path is kept so that Resume
        // can rebuild the player from the same source after a stop.
        base.Init(mediaPath, listener);
        MediaPlayer.Call("setDataSource", new object[] { mediaPath });
        base.Prepare();
        this.path = mediaPath;
    }

    public override void SetSurface()
    {
        // Starts texture updates and takes the surface from the native plugin. It then hands the
        // surface and the Rect to setSurfaceSize through a raw JNI call with an explicit
        // signature, since both arguments are JNI object pointers placed in jvalue.l.
        PluginInterface.StartUpdateTexture();
        System.IntPtr surface = PluginInterface.GetSurface();
        CreatJavaRect();
        JavaObjectExtend.CallVoidMethod(MediaPlayer, "setSurfaceSize", "(Landroid/view/Surface;Landroid/graphics/Rect;)V", new jvalue[]{
            new jvalue
            {
                l = surface
            },
            new jvalue
            {
                l = this.rectPtr
            }
        });
    }
    private void CreatJavaRect()
    {
        // Only one Rect is made per player; later calls reuse it until Release clears rectPtr.
        if (this.rectPtr != System.IntPtr.Zero)
        {
            return;
        }
        System.IntPtr classId = AndroidJNI.FindClass("android/graphics/Rect");
        // Builds android.graphics.Rect(0, 0, 1000, 1000) through its four-int constructor: left 0,
        // top 0, right 1000, bottom 1000.
        System.IntPtr localRect = AndroidJNI.NewObject(classId, AndroidJNI.GetMethodID(classId, "<init>", "(IIII)V"),
			new jvalue[]
		  {
		      new jvalue
		      {
			  i = 0
		      },
		      new jvalue
		      {
			  i = 0
		      },
		      new jvalue
		      {
			  i = 1000
		      },
		      new jvalue
		      {
			  i = 1000
		      }
		  });
        // The local reference is valid only in the current JNI frame, so it is promoted to a
        // global one kept in rectPtr. The local Rect and class references are then deleted.
        this.rectPtr = AndroidJNI.NewGlobalRef(localRect);
        AndroidJNI.DeleteLocalRef(localRect);
        AndroidJNI.DeleteLocalRef(classId);
    }

    public override void Resume()
    {
        // A stopped player is not restarted in place. It is released and rebuilt through
        // HVRPlayer.Init as a non-local player with the saved path, no listener, no trigger,
        // history 0 and buffer size 40. A buffering update with zero values is then sent through
        // the shared listener.
        if (MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Stoped)
        {
            this.Release();
            HVRPlayer.Init(false, this.path, null, 0, null, 40);
            MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_BUFFERINGUPDATE, 0, 0, null);
            return;
        }
        // Resume only acts from Pause, Prepared or Playing; any other state is ignored.
        if (MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Pause || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Prepared || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Playing)
        {
            base.Resume();
            GetProperties("VIDEO_INFO_FPS");
        }
    }

    public override void Seek(int position)
    {

        // This library's seekTo takes a second argument, passed here as -1. The android.media
        // variant in OriginMediaPlayer takes only the position.
        MediaPlayer.Call("seekTo", new object[]
        {
			position,
			-1
        });
        // Seeking while stopped restarts playback through the base Resume and then runs the
        // end-of-seek handling.
        if (MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Stoped)
        {
            base.Resume();
            this.OnEndSeek();
        }
    }

    public override void Release()
    {
        // MediaPlayer is set to null after release, so HVRPlayer.PlayerNotNull fails for this
        // instance and later wrapper calls are skipped.
        MediaPlayer.Call("release", new object[0]);
        MediaPlayer = null;
        // The global Rect reference must be deleted explicitly. rectPtr is zeroed so that
        // CreatJavaRect would build a fresh one.
        if (this.rectPtr != System.IntPtr.Zero)
        {
            AndroidJNI.DeleteGlobalRef(this.rectPtr);
            this.rectPtr = System.IntPtr.Zero;
        }
        VRLogger.Log("[DmpPlayer]:Release.");
        base.Release();
    }
    public override void DealWithError()
    {
        this.Release();
    }

    public override int SetProperties(string name, int property)
    {
        // valueOf turns the name into the matching HASetParam constant. The int is boxed as a
        // java.lang.Integer because setProperties takes objects. Both wrappers are disposed after
        // the call, and its int result is returned.
        using (AndroidJavaObject obj2 = DmpPlayer.HASetParam.CallStatic<AndroidJavaObject>("valueOf", new object[]
		{
			name
        }))
            {
                using (AndroidJavaObject obj3 = new AndroidJavaObject("java.lang.Integer",
                    new object[]
                {
                    property
                }))
                    {
                        return MediaPlayer.Call<int>("setProperties", new object[]
                        {
                obj2,
                obj3
                    });
                    }
            }
    }

    public override int SetProperties(string name, AndroidJavaObject property)
    {
        // The caller keeps ownership of property and disposes it, as the constructor does for the
        // buffering string and the DRM object. Only the name constant is disposed here.
        using (AndroidJavaObject obj2 = DmpPlayer.HASetParam.CallStatic<AndroidJavaObject>("valueOf", new object[]
		{
			name
        }))
            {
                return MediaPlayer.Call<int>("setProperties", new object[]
                {
                    obj2,
                    property
                });
            }
    }

    /// <summary>
    /// Only queues the pair; nothing reaches the Java player until SetPropertiesBeforePrepare runs.
    /// </summary>
    public override void AddPropertiesList(string name, int property)
    {
        properties.Add(new KeyValuePair<string, int>(name, property));
    }

    /// <summary>
    /// Applies the queued pairs in the order they were added, then empties the queue, so a second
    /// call sends nothing. For example, queuing A=1 and then B=2 sends A first, then B.
    /// </summary>
    public void SetPropertiesBeforePrepare()
    {
        for (int i = 0; i < properties.Count; i++)
        {
            SetProperties(properties[i].Key, properties[i].Value);
        }
        properties.Clear();
    }

    public override string GetProperties(string name)
    {
        // Looks up the HAGetParam constant by name and returns the toString text of the Java
        // result, so numeric values come back as strings.
        using (AndroidJavaObject obj2 = DmpPlayer.HAGetParam.CallStatic<AndroidJavaObject>("valueOf", new object[]
        {
            name
        }
       ))
        {
            using (AndroidJavaObject obj3 = MediaPlayer.Call<AndroidJavaObject>("getProperties", new object[]
            {
                obj2
            }))
            {
                return obj3.Call<string>("toString", new object[0]);
            }
        }
    }

    public override string GetBufferPercent()
    {
        // Reads the BUFFER_LENTH key and returns whatever string the library reports for it.
        return GetProperties("BUFFER_LENTH");
    }

    public override int GetVideoHeightByBitrate(int bitrate)
    {
        return MediaPlayer.Call<int>("getVideoHeightByBitrate", new object[]{bitrate});
    }

    public override int GetVideoWidthByBitrate(int bitrate)
    {
        return MediaPlayer.Call<int>("getVideoWidthByBitrate", new object[]{bitrate});
    }

    public override int[] GetBitRates()
    {
        // Here getProperties is read directly as a Java int array, rather than through the string
        // form that GetProperties returns.
        AndroidJavaObject obj2 = DmpPlayer.HAGetParam.CallStatic<AndroidJavaObject>("valueOf", new object[]
        {
            "MEDIA_BITRATES"
        }
        );
        return MediaPlayer.Call<int[]>("getProperties", new object[]
        {
            obj2
        });
    }

    public static void StartDmpService()
    {
        using (AndroidJavaClass pluginclzz = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = pluginclzz.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                VRLogger.Log("StartDmpService");
                // Opens the service with the current activity, the LOG_INFO level and the log path
                // read in the static constructor; StopDmpService closes it.
                DmpBase.CallStatic<int>("open", new object[]
                {
                    activity,
                    DmpLog.GetStatic<int>("LOG_INFO"),
                    DmpLogpath
                });
            }
        }
    }

    public static void StopDmpService()
    {
        DmpBase.CallStatic("close", new object[0]);
    }

    public override  int OpenAutoRate(bool openAuto)
    {
        // Maps true to the automatic switch mode and false to the manual one, both read from
        // PESwitchMode, and sends the value under SWITCH_BANDWIDTH_MODE. The setProperties result
        // is returned.
        return SetProperties(SWITCH_BANDWIDTH_MODE, openAuto ? PE_SWITCH_MODE_AUTO : PE_SWITCH_MODE_MANUAL);
    }
}
