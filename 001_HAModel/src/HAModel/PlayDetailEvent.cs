/*
 * Builds the Java play-detail page-view event from the PageViewStatus constant named like status,
 * the content ID, the given play-source type and a fresh play-source ID. That ID is the current
 * number of milliseconds since the Unix epoch.
 */
using UnityEngine;

namespace HAModel
{
	public class PlayDetailEvent : BaseHAObj
	{
		public PlayDetailEvent(PageViewStatusEnum status, string contentId, string playSourceType)
		{
			VRLogger.Log("HA: PlayDetailEvent: start");
			AndroidJavaObject enumObj = HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus", status.ToString());
			string playSourceId = HAHelper.GetPlaySourceId();
			VRLogger.LogDebug("{Info} playSourceId = " + playSourceId);
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.playdetail.PlayDetailEvent", enumObj, contentId, playSourceType, playSourceId);
			VRLogger.Log("HA: PlayDetailEvent: end");
		}
	}
}
