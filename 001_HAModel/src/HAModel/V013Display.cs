/*
 * Builds the V013 display event in landscape from the view type and the serialized content list.
 * It then sets viewID when one is given, and sets the page ID and position only when viewType is
 * "1", using the V013Mapping enum.
 */
using UnityEngine;

namespace HAModel
{
	public class V013Display : BaseHAObj
	{
		public V013Display(string viewType, string contListStr, string viewID = null, string pageID = null, string pagePos = null, string contType = null)
		{
			VRLogger.Log("HA: V013Display start");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v013.V013Display", viewType, contListStr, V013ScreenType.LANDSCAPE.ToString("D"));
			packagePath = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v013.V013Mapping";
			if (viewID != null)
			{
				ModifyInfoInMap("viewID", viewID);
			}
			if ("1".Equals(viewType))
			{
				ModifyInfoInMap("pageID", pageID);
				ModifyInfoInMap("pagePos", pagePos);
			}
			VRLogger.Log("HA: V013Display end");
		}
	}
}
