/*
 * Builds the V018 local-video playback event from the action's numeric code. It adds optional
 * entries through the V018Mapping enum via BaseHAObj.ModifyInfoInMap.
 */
using UnityEngine;

namespace HAModel
{
	public class V018LocalVideoPlay : BaseHAObj
	{
		public V018LocalVideoPlay(V007V018Action action, string from = null, string to = null, string playSourceId = null, string playSourceType = null, string type = null, string handw = null, string duration = null, string currentDuration = null)
		{
			VRLogger.Log("HA: V018LocalVideoPlay start");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v018.V018LocalVideoPlay", action.ToString("D"));
			packagePath = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v018.V018Mapping";
			int num = (int)action;
			if (from != null)
			{
				ModifyInfoInMap("from", from);
			}
			if (to != null)
			{
				ModifyInfoInMap("to", to);
			}
			// Only actions with a numeric value of 7 or 9 carry handw, type, duration and
			// currentDuration, and other actions ignore those four arguments. The capitalised keys
			// Handw and Type must match the Java enum constant names exactly.
			if (num == 7 || num == 9)
			{
				ModifyInfoInMap("Handw", handw);
				ModifyInfoInMap("Type", type);
				ModifyInfoInMap("duration", duration);
				ModifyInfoInMap("currentDuration", currentDuration);
			}
			VRLogger.Log("HA: V018LocalVideoPlay end");
		}
	}
}
