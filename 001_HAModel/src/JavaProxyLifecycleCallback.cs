/*
 * Bridges an Android activity lifecycle interface into Unity: one shared proxy is registered with
 * the VR SDK object, and Java calls its handlers by name on each event. Call
 * AddJavaProxyLifecycleCallback before Instance, because it registers only while the shared field
 * is null.
 */
using UnityEngine;

public class JavaProxyLifecycleCallback : AndroidJavaProxy {

	static JavaProxyLifecycleCallback instance;
	/// <summary>
	/// The string names the Java interface this proxy implements, and Java calls the handlers below
	/// by matching their names to it, so their spelling must stay as is.
	/// </summary>
	public JavaProxyLifecycleCallback() :  base("com.galvorio.vrlab.ui.lifecycle.callback.ILifecycleCallback"){
		VRLogger.LogDebug ("begin addlistener to LifecycleCallback");
	}



	public static JavaProxyLifecycleCallback Instance {
		get {
			if(instance == null){
				// Creates the proxy without registering it with the SDK.
				instance = new JavaProxyLifecycleCallback();
			}
			return instance;
		}
	}

	/**
	 * Register LifecycleCallback from VRSDK
	 */
	public static void AddJavaProxyLifecycleCallback(){
		if (instance == null) {
			VRLogger.LogDebug ("registerLifecycleCallback");
			AndroidJavaObject vrsdkObj = PluginsTools.VideoSDKConfig.GetVrsdkObj ();
			instance = new JavaProxyLifecycleCallback ();
			vrsdkObj.Call ("registerLifecycleCallback", instance);
		}
	}

	/**
	 * callback for java plugin 
	 */
	public virtual void onActivityCreate(){
		VRLogger.LogDebug ("unity:+onActivityCreate");

	}

	public virtual void onActivityStart(){
		
		VRLogger.LogDebug ("unity:+onActivityStart");
	}

	public virtual void onActivityResume(){
		VRLogger.LogDebug ("unity:+onActivityResume");
	}

	public virtual void onActivityPause(){
		VRLogger.LogDebug ("unity:+onActivityPause");
	}

	public virtual void onActivityStop(){
		VRLogger.LogDebug ("unity:+onActivityStop");
	}

	public virtual void onActivityDestory(){
		VRLogger.LogDebug ("unity:+onActivityDestory");
		AndroidJavaObject vrsdkObj = PluginsTools.VideoSDKConfig.GetVrsdkObj ();
		// Unregistering passes no argument.
		vrsdkObj.Call ("unRegisterLifecycleCallback");
	}
}
