/*
 * Wraps the Java album page-view event. The status enum name is resolved to the Java
 * PageViewStatus constant with the same name, then passed with the album ID to the event
 * constructor.
 */
using UnityEngine;

namespace HAModel
{
	public class AlbumViewEvent : BaseHAObj
	{
		public AlbumViewEvent(PageViewStatusEnum status, string albumId)
		{
			VRLogger.LogDebug("HA: AlbumViewEvent : status :" + status.ToString() + " ,albumId:  " + albumId);
			AndroidJavaObject enumObj = HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus", status.ToString());
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.albumview.AlbumViewEvent", enumObj, albumId);
		}
	}
}
