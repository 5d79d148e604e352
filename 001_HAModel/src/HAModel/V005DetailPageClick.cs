/*
 * Builds a V005 detail-page click with the VOD source type and the Episode_More action, each
 * passed as its numeric code, plus a new millisecond play-source ID. A non-empty dramaId is then
 * written into the event map under actionValue.
 */
using UnityEngine;

namespace HAModel
{
	public class V005DetailPageClick : BaseHAObj
	{
		public V005DetailPageClick(string vodId, string dramaId, string playSourceType)
		{
			VRLogger.Log("HA: V005DetailPageClick");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v005.V005DetailPageClick", V005SrcType.VOD.ToString("D"), vodId, V005Action.Episode_More.ToString("D"), HAHelper.GetPlaySourceId(), playSourceType);
			if (!string.IsNullOrEmpty(dramaId))
			{
				AjObj.Call("modifyInfoInMap", HAHelper.GetEnumObj("com.galvorio.himovie.vrsdk.hvi.monitor.type.v005.V005Mapping", "actionValue"), dramaId);
			}
		}
	}
}
