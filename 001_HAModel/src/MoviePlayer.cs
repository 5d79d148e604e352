/*
 * Drives one static android.media.MediaPlayer that renders into the native plugin's surface. Start
 * turns on texture updates, creates the player, attaches the surface and then loads, prepares and
 * starts the media with looping on. The other methods act on the same static player, and after
 * Destroy clears it, Start must run again before they are used.
 */
using System;
using UnityEngine;
using VRControler;

public class MoviePlayer : MonoBehaviour
{
	private static AndroidJavaObject mediaPlayer;

	public MoviePlayer()
	{
	}

	public static AndroidJavaObject Start(string mediaPath)
	{
		PluginInterface.StartUpdateTexture();
		IntPtr surface = PluginInterface.GetSurface();
		MoviePlayer.mediaPlayer = new AndroidJavaObject("android/media/MediaPlayer", new object[0]);
		// The surface is a raw native pointer, not an AndroidJavaObject, so setSurface is called
		// through JNI with the pointer as an object jvalue.
		IntPtr methodID = AndroidJNI.GetMethodID(MoviePlayer.mediaPlayer.GetRawClass(), "setSurface", "(Landroid/view/Surface;)V");
		jvalue[] array = new jvalue[1];
		array[0].l = surface;
		AndroidJNI.CallVoidMethod(MoviePlayer.mediaPlayer.GetRawObject(), methodID, array);
		// Any exception here is only logged, and the partly set-up player is still returned.
		try
		{
			MoviePlayer.mediaPlayer.Call("setDataSource", new object[]
			{
				mediaPath
			});
			MoviePlayer.mediaPlayer.Call("prepare", new object[0]);
			MoviePlayer.mediaPlayer.Call("setLooping", new object[]
			{
				true
			});
			MoviePlayer.mediaPlayer.Call("start", new object[0]);
		}
		catch (Exception ex)
		{
			VRLogger.Log("Failed to start mediaPlayer with message " + ex.Message, null);
		}
		return MoviePlayer.mediaPlayer;
	}

	public static void Pause()
	{
		MoviePlayer.mediaPlayer.Call("pause", new object[0]);
	}

	public static void Resume()
	{
		MoviePlayer.mediaPlayer.Call("start", new object[0]);
	}

	public static void Destroy()
	{
		MoviePlayer.mediaPlayer.Call("stop", new object[0]);
		MoviePlayer.mediaPlayer.Call("release", new object[0]);
		// Cleared so the next Start creates a fresh player.
		MoviePlayer.mediaPlayer = null;
	}

	public static int GetCurrentPositon()
	{
		return MoviePlayer.mediaPlayer.Call<int>("getCurrentPosition", new object[0]);
	}

	public static void SeekTo(int position)
	{
		MoviePlayer.mediaPlayer.Call("seekTo", new object[]
		{
			position
		});
	}

	public static int GetDuration()
	{
		return MoviePlayer.mediaPlayer.Call<int>("getDuration", new object[0]);
	}
}
