/*
 * Lazily creates and caches the Java SDK class and its getInstance singleton, so later calls reuse
 * one AndroidJavaClass and one AndroidJavaObject.
 */
using UnityEngine;

namespace PluginsTools
{
	public class VideoSDKConfig
	{
	    public const string VrSdkCallbackClass = "com.galvorio.himovie.vrsdk.hvi.callback.interfaces.VrSdkCallback";
	    public const string VrSDKClass = "com.galvorio.himovie.vrsdk.hvi.VrSdk";

	    private static AndroidJavaClass vrsdkClass = null;

	    public static AndroidJavaClass VRSDKClass
	    {
	        get
	        {
	            if (vrsdkClass == null)
	            {
	                vrsdkClass = new AndroidJavaClass(VrSDKClass);
	            }
	            return vrsdkClass;
	        }
	    }

	    private static AndroidJavaObject vrsdkObj = null;

	    public static AndroidJavaObject GetVrsdkObj()
	    {
	        if (vrsdkObj == null)
	        {
	            // Goes through VRSDKClass, so the class is loaded first if needed.
	            vrsdkObj = VRSDKClass.CallStatic<AndroidJavaObject>("getInstance");
	        }
	        return vrsdkObj;
	    }
	}
}
