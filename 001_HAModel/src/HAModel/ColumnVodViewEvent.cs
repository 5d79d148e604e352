/*
 * Builds the Java column VOD page-view event from the PageViewStatus constant named like status,
 * the column ID and the page number converted to a decimal string.
 */
using UnityEngine;

namespace HAModel
{
	public class ColumnVodViewEvent : BaseHAObj
	{
		public ColumnVodViewEvent(PageViewStatusEnum status, string columnId, int pageNum)
		{
			VRLogger.LogDebug("HA: ColumnVodViewEvent : status :" + status.ToString() + " ,columnId:  " + columnId + ", pageNum: " + pageNum);
			AndroidJavaObject enumObj = HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus", status.ToString());
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.columnvodview.ColumnVodViewEvent", enumObj, columnId, pageNum.ToString());
		}
	}
}
