/*
 * Wraps a Java media player object held in MediaPlayer, which a subclass creates in
 * InstantiatePlayer. CreatPlayer creates it and then registers seven AndroidJavaProxy listeners
 * through setter methods named in string fields. The Java interface name for each listener comes
 * from a class-string field that the subclass fills in. Every callback forwards to one static
 * DmpMsgListenerBase and updates a static currentState, and both are shared by all instances.
 * Control methods record the new state before calling the Java method. Position and duration
 * queries return 0 unless the recorded state allows them.
 */
using UnityEngine;
using VRControler;

public class MediaPlayerBase
{
	public enum PlayerState
	{
		Released,
		Error,
		Preparing,
		Prepared,
		Playing,
		Pause,
		Stoped,
		Seeking
	}

	public enum PlayerCallBack
	{
		/// <summary>
		/// The IDs run upward from 1000, so MSG_OnEndSeek is 1009.
		/// </summary>
		MSG_PREPARED = 1000,
		MSG_STARTPLAYING,
		MSG_COMPLETION,
		MSG_SEEKSTART,
		MSG_SEEKCOMPLETE,
		MSG_BUFFERINGUPDATE,
		MSG_VIDEOSIZECHANGED,
		MSG_INFO,
		MSG_ERROR,
		MSG_OnEndSeek
	}

	/// <summary>
	/// Static and shared by every player; Init replaces it for all of them, and by default it only
	/// logs.
	/// </summary>
	protected static DmpMsgListenerBase dmpMsgListener = new DmpMsgListenerBase();

	/// <summary>
	/// Static so the nested proxy classes, which hold no instance reference, can update it; it
	/// starts as Released, the enum's zero value.
	/// </summary>
	protected static MediaPlayerBase.PlayerState currentState;

	/// <summary>
	/// Unlike the other setter names it has no default, so a subclass supplies it before
	/// CreatPlayer runs.
	/// </summary>
	protected string onSeekCompleteListenerMethodString;

	protected string onPreparedListenerMethodString = "setOnPreparedListener";

	protected string onBufferingUpdateListenerMethodString = "setOnBufferingUpdateListener";

	protected string onCompletionListenerMethodString = "setOnCompletionListener";

	protected string onErrorListenerMethodString = "setOnErrorListener";

	protected string onInfoListenerMethodString = "setOnInfoListener";

	protected string onVideoSizeChangedListenerMethodString = "setOnVideoSizeChangedListener";

	/// <summary>
	/// These name the Java interface each proxy implements and are passed to the AndroidJavaProxy
	/// constructor; a subclass sets them before CreatPlayer.
	/// </summary>
	protected string onPreparedListenerClassString;

	protected string onBufferingUpdateListenerClassString;

	protected string onCompletionListenerClassString;

	protected string onErrorListenerClassString;

	protected string onInfoListenerClassString;

	protected string onSeekCompleteListenerClassString;

	protected string onVideoSizeChangedListenerClassString;

	/// <summary>
	/// Created once and reused when CreatPlayer runs again.
	/// </summary>
	private MediaPlayerBase.OnPreparedListener onPreparedListener;

	private MediaPlayerBase.OnBufferingUpdateListener onBufferingUpdateListener;

	private MediaPlayerBase.OnCompletionListener onCompletionListener;

	private MediaPlayerBase.OnErrorListener onErrorListener;

	private MediaPlayerBase.OnInfoListener onInfoListener;

	private MediaPlayerBase.OnSeekCompleteListener onSeekCompleteListener;

	private MediaPlayerBase.OnVideoSizeChangedListener onVideoSizeChangedListener;

	public MediaPlayerBase()
	{
	}

	public AndroidJavaObject MediaPlayer { get; protected set; }

	/// <summary>
	/// InstantiatePlayer must assign MediaPlayer first, because SetCallbacks calls methods on it.
	/// </summary>
	protected void CreatPlayer()
	{
		this.InstantiatePlayer();
		this.SetCallbacks();
	}

	protected virtual void InstantiatePlayer()
	{
	}

	/// <summary>
	/// The null checks build each proxy only once, so changing a class string afterwards has no
	/// effect on an existing proxy.
	/// </summary>
	protected void SetCallbacks()
	{
		if (this.onPreparedListener == null)
		{
			this.onPreparedListener = new MediaPlayerBase.OnPreparedListener(this.onPreparedListenerClassString);
		}
		if (this.onBufferingUpdateListener == null)
		{
			this.onBufferingUpdateListener = new MediaPlayerBase.OnBufferingUpdateListener(this.onBufferingUpdateListenerClassString);
		}
		if (this.onCompletionListener == null)
		{
			this.onCompletionListener = new MediaPlayerBase.OnCompletionListener(this.onCompletionListenerClassString);
		}
		if (this.onErrorListener == null)
		{
			this.onErrorListener = new MediaPlayerBase.OnErrorListener(this.onErrorListenerClassString);
		}
		if (this.onInfoListener == null)
		{
			this.onInfoListener = new MediaPlayerBase.OnInfoListener(this.onInfoListenerClassString);
		}
		if (this.onSeekCompleteListener == null)
		{
			this.onSeekCompleteListener = new MediaPlayerBase.OnSeekCompleteListener(this.onSeekCompleteListenerClassString);
		}
		if (this.onVideoSizeChangedListener == null)
		{
			this.onVideoSizeChangedListener = new MediaPlayerBase.OnVideoSizeChangedListener(this.onVideoSizeChangedListenerClassString);
		}
		// Each setter is called by its name, with the matching proxy as its only argument.
		this.MediaPlayer.Call(this.onPreparedListenerMethodString, new object[]
		{
			this.onPreparedListener
		});
		this.MediaPlayer.Call(this.onBufferingUpdateListenerMethodString, new object[]
		{
			this.onBufferingUpdateListener
		});
		this.MediaPlayer.Call(this.onCompletionListenerMethodString, new object[]
		{
			this.onCompletionListener
		});
		this.MediaPlayer.Call(this.onErrorListenerMethodString, new object[]
		{
			this.onErrorListener
		});
		this.MediaPlayer.Call(this.onInfoListenerMethodString, new object[]
		{
			this.onInfoListener
		});
		this.MediaPlayer.Call(this.onSeekCompleteListenerMethodString, new object[]
		{
			this.onSeekCompleteListener
		});
		this.MediaPlayer.Call(this.onVideoSizeChangedListenerMethodString, new object[]
		{
			this.onVideoSizeChangedListener
		});
	}

	/// <summary>
	/// The base version ignores mediaPath; a null listener keeps the current one.
	/// </summary>
	public virtual void Init(string mediaPath, DmpMsgListenerBase listener = null)
	{
		if (listener != null)
		{
			MediaPlayerBase.dmpMsgListener = listener;
		}
	}

	public virtual void Prepare()
	{
		MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Preparing;
		this.MediaPlayer.Call("prepare", new object[0]);
	}

	public virtual void Pause()
	{
		MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Pause;
		this.MediaPlayer.Call("pause", new object[0]);
	}

	/// <summary>
	/// Unlike Pause, this leaves currentState unchanged, so position and duration queries still
	/// reach the Java player.
	/// </summary>
	public void PauseBackground()
	{
		this.MediaPlayer.Call("pause", new object[0]);
	}

	public virtual void Resume()
	{
		MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Playing;
		this.MediaPlayer.Call("start", new object[0]);
	}

	public virtual void Stop()
	{
		MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Stoped;
		this.MediaPlayer.Call("stop", new object[0]);
	}

	/// <summary>
	/// The base version only records the state and makes no Java call.
	/// </summary>
	public virtual void Release()
	{
		MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Released;
	}

	public virtual void DealWithError()
	{
	}

	public virtual void SetLoop(bool loop)
	{
		this.MediaPlayer.Call("setLooping", new object[]
		{
			loop
		});
	}

	/// <summary>
	/// Queries Java only in Playing, Pause, Stoped or Error; Preparing, Prepared, Seeking and
	/// Released return 0. Error is accepted here but not in GetDuration, so after onError the
	/// position is still read while the duration is 0.
	/// </summary>
	public virtual int GetCurrentPositon()
	{
		if (MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Playing || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Pause || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Stoped || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Error)
		{
			if (this.MediaPlayer != null)
			{
				return this.MediaPlayer.Call<int>("getCurrentPosition", new object[0]);
			}
			return 0;
		}
		else
		{
			return 0;
		}
	}

	public virtual int GetDuration()
	{
		if (MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Playing || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Pause || MediaPlayerBase.currentState == MediaPlayerBase.PlayerState.Stoped)
		{
			if (this.MediaPlayer != null)
			{
				return this.MediaPlayer.Call<int>("getDuration", new object[0]);
			}
			return 0;
		}
		else
		{
			return 0;
		}
	}

	public virtual void Seek(int position)
	{
	}

	public virtual void SetSurface()
	{
	}

	/// <summary>
	/// Asks Java directly, bypassing currentState.
	/// </summary>
	public bool IsPlaying()
	{
		return this.MediaPlayer.Call<bool>("isPlaying", new object[0]);
	}

	public void Reset()
	{
		this.MediaPlayer.Call("reset", new object[0]);
	}

	public virtual int GetVideoWidth()
	{
		return this.MediaPlayer.Call<int>("getVideoWidth", new object[0]);
	}

	public virtual int GetVideoHeight()
	{
		return this.MediaPlayer.Call<int>("getVideoHeight", new object[0]);
	}

	/// <summary>
	/// This and the following virtual members return 0, null or empty here, for players that do not
	/// support them.
	/// </summary>
	public virtual int SetProperties(string propertiesName, int propertiesValue)
	{
		return 0;
	}

	public virtual int SetProperties(string name, AndroidJavaObject property)
	{
		return 0;
	}

	public virtual int GetVideoHeightByBitrate(int bitrate)
	{
		return 0;
	}

	public virtual int GetVideoWidthByBitrate(int bitrate)
	{
		return 0;
	}

	public virtual int[] GetBitRates()
	{
		return null;
	}

	public virtual void AddPropertiesList(string name, int property)
	{
	}

	public virtual string GetProperties(string propertiesName)
	{
		return string.Empty;
	}

	public virtual string GetBufferPercent()
	{
		return string.Empty;
	}

	public virtual int OpenAutoRate(bool openAuto)
	{
		return 0;
	}

	public MediaPlayerBase.PlayerState GetCurrentPlayerState()
	{
		return MediaPlayerBase.currentState;
	}

	/// <summary>
	/// AndroidJavaProxy dispatches Java interface calls to these methods by name, so the names and
	/// parameter lists must match the Java interface.
	/// </summary>
	private sealed class OnPreparedListener : AndroidJavaProxy
	{
		public OnPreparedListener(string className) : base(className)
		{
		}

		private void onPrepared(AndroidJavaObject mp)
		{
			// The message goes out before the state becomes Prepared, so a listener reacting to it
			// still reads Preparing.
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_PREPARED, 0, 0, null);
			MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Prepared;
		}
	}

	private sealed class OnBufferingUpdateListener : AndroidJavaProxy
	{
		public OnBufferingUpdateListener(string className) : base(className)
		{
		}

		private void onBufferingUpdate(AndroidJavaObject mp, int percent)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_BUFFERINGUPDATE, percent, 0, null);
		}

		/// <summary>
		/// Reached only if the Java interface named for the buffering listener declares
		/// onStartPlaying.
		/// </summary>
		private void onStartPlaying(AndroidJavaObject mp)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_STARTPLAYING, 0, 0, null);
		}
	}

	private sealed class OnCompletionListener : AndroidJavaProxy
	{
		public OnCompletionListener(string className) : base(className)
		{
		}

		private void onCompletion(AndroidJavaObject mp)
		{
			// Here the state is set before notifying, so a listener already sees Stoped.
			MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Stoped;
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_COMPLETION, 0, 0, null);
		}
	}

	private sealed class OnErrorListener : AndroidJavaProxy
	{
		public OnErrorListener(string className) : base(className)
		{
		}

		/// <summary>
		/// Two overloads let either Java signature, with or without an extra object, reach the same
		/// handling; the state becomes Error only after the listener is notified.
		/// </summary>
		private bool onError(AndroidJavaObject mp, int what, int extra)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_ERROR, what, extra, null);
			MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Error;
			return false;
		}

		private bool onError(AndroidJavaObject mp, int what, int extra, object obj)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_ERROR, what, extra, obj);
			MediaPlayerBase.currentState = MediaPlayerBase.PlayerState.Error;
			return false;
		}
	}

	private sealed class OnInfoListener : AndroidJavaProxy
	{
		public OnInfoListener(string className) : base(className)
		{
		}

		private bool onInfo(AndroidJavaObject mp, int what, int extra)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_INFO, what, extra, null);
			return false;
		}

		private bool onInfo(AndroidJavaObject mp, int what, int extra, object obj)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_INFO, what, extra, obj);
			return false;
		}
	}

	private sealed class OnSeekCompleteListener : AndroidJavaProxy
	{
		public OnSeekCompleteListener(string className) : base(className)
		{
		}

		private void onSeekComplete(AndroidJavaObject mp)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_SEEKCOMPLETE, 0, 0, null);
		}

		private void onSeekStart(AndroidJavaObject mp)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_SEEKSTART, 0, 0, null);
		}
	}

	private sealed class OnVideoSizeChangedListener : AndroidJavaProxy
	{
		public OnVideoSizeChangedListener(string className) : base(className)
		{
		}

		private void onVideoSizeChanged(AndroidJavaObject mp, int arg1, int arg2)
		{
			MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_VIDEOSIZECHANGED, arg1, arg2, null);
		}
	}

	/// <summary>
	/// Raised from C# code rather than by a Java callback.
	/// </summary>
	public void OnEndSeek()
	{
		MediaPlayerBase.dmpMsgListener.onMessage(MediaPlayerBase.PlayerCallBack.MSG_OnEndSeek, 0, 0, null);
	}

	/// <summary>
	/// Texture updates stop before the frame is cleared.
	/// </summary>
	public void CleanFrame()
	{
		PluginInterface.StopUpdateTexture();
		PluginInterface.CleanFrame();
	}
}
