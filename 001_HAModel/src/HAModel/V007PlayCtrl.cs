/*
 * Builds the V007 playback-control event for a VOD in full screen, using the action's numeric
 * code. It then sets optional map entries through BaseHAObj.ModifyInfoInMap with the V007Mapping
 * enum.
 */
using UnityEngine;

namespace HAModel
{
	public class V007PlayCtrl : BaseHAObj
	{
		public V007PlayCtrl(string srcId, V007V018Action action, string from = null, string to = null, string playSourceId = null, string playSourceType = null)
		{
			VRLogger.Log("HA: V007PlayCtrl start");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v007.V007PlayCtrl", V007SrcType.VOD.ToString("D"), srcId, action.ToString("D"), V007ActionCatelog.UI.ToString(), V007PlayType.FullScreen.ToString("D"));
			// This must be set before any ModifyInfoInMap call, because that method logs and
			// returns when packagePath is empty.
			packagePath = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v007.V007Mapping";
			int num = (int)action;
			if (from != null)
			{
				ModifyInfoInMap("from", from);
			}
			if (to != null)
			{
				ModifyInfoInMap("to", to);
			}
			// Only actions with a numeric value from 4 to 9 carry the play-source ID and type, and
			// for those actions null values are passed on as they are.
			if (num >= 4 && num <= 9)
			{
				ModifyInfoInMap("playSourceId", playSourceId);
				ModifyInfoInMap("playSourceType", playSourceType);
			}
			VRLogger.Log("HA: V007PlayCtrl end");
		}
	}
}
