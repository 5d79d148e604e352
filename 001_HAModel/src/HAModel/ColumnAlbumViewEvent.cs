/*
 * Builds the Java column-album page-view event from the PageViewStatus constant named like status,
 * the column ID, the album ID and the page number. The page number is passed as its decimal
 * string, so 3 becomes "3".
 */
using UnityEngine;

namespace HAModel
{
	public class ColumnAlbumViewEvent : BaseHAObj
	{
		public ColumnAlbumViewEvent(PageViewStatusEnum status, string columnId, string albumId, int pageNum)
		{
			VRLogger.LogDebug("HA: ColumnAlbumViewEvent : status :" + status.ToString() + " ,columnId:  " + columnId + " ,albumId:  " + albumId + ", pageNum: " + pageNum);
			AndroidJavaObject enumObj = HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus", status.ToString());
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.columnalbumview.ColumnAlbumEvent", enumObj, columnId, albumId, pageNum.ToString());
		}
	}
}
