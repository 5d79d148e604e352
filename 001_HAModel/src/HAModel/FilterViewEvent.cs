/*
 * Builds the Java filter page-view event. Its only argument is the PageViewStatus constant named
 * like status.
 */
using UnityEngine;

namespace HAModel
{
	public class FilterViewEvent : BaseHAObj
	{
		public FilterViewEvent(PageViewStatusEnum status)
		{
			VRLogger.Log("HA: FilterViewEvent");
			AndroidJavaObject enumObj = HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus", status.ToString());
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.filterview.FilterViewEvent", enumObj);
		}
	}
}
