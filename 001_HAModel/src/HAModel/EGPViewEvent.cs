/*
 * Builds the Java EGP page-view event from the PageViewStatus constant named like status, the
 * catalog ID, the column ID and the page number, which here is already a string.
 */
using UnityEngine;

namespace HAModel
{
	public class EGPViewEvent : BaseHAObj
	{
		public EGPViewEvent(PageViewStatusEnum status, string catelogId, string columnId, string pageNum)
		{
			VRLogger.LogDebug("HA: EGPViewEvent: status: " + status);
			AndroidJavaObject enumObj = HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus", status.ToString());
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.egpview.EGPViewEvent", enumObj, catelogId, columnId, pageNum);
		}
	}
}
