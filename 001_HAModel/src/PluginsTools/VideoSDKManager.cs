/*
 * Keeps the one IVideoSDKHelper, a VideoSDKHelperJava, and forwards Init to it; call Init before
 * using the helper.
 */
using UnityEngine;

namespace PluginsTools
{
	internal class VideoSDKManager
	{
	    private static IVideoSDKHelper videoSDKHelper = new VideoSDKHelperJava();

	    public static IVideoSDKHelper GetVideoSDKHelper()
	    {
	        return videoSDKHelper;
	    }

	    public static void Init()
	    {
	        videoSDKHelper.Init();
	    }
	}
}
