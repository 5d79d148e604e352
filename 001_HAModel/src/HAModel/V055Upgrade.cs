/*
 * Builds the V055 update-window event from the type and action strings, with the app mode fixed to
 * VRmode's numeric code.
 */
using UnityEngine;

namespace HAModel
{
	public class V055Upgrade : BaseHAObj
	{
		public V055Upgrade(string type, string action)
		{
			VRLogger.Log("V055Upgrade");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v055.V055AppGalleryUpdateWindow", type, V055AppMode.VRmode.ToString("D"), action);
		}
	}
}
