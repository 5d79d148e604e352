/*
 * Builds the Java V004 channel-filter click event from the category ID, filter item and content
 * list strings, which are passed through unchanged.
 */
using UnityEngine;

namespace HAModel
{
	public class V004FilterViewClick : BaseHAObj
	{
		public V004FilterViewClick(string categoryId, string filterItem, string contentList)
		{
			VRLogger.Log("HA: V004ChannelFilter start");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v004.V004ChannelFilter", categoryId, filterItem, contentList);
			VRLogger.Log("HA: V004ChannelFilter end");
		}
	}
}
