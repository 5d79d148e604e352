/*
 * Builds the V015 open-ability event from the source and IntentData.toPath. It then adds
 * path-specific details from IntentData, followed by needback, from and channelId, and finishes
 * with modifyDetailsInMap.
 */
using UnityEngine;

namespace HAModel
{
	public class V015OpenAbility : BaseHAObj
	{
		public V015OpenAbility(string from)
		{
			VRLogger.LogDebug(" V015OpenAbility");
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v015.V015OpenAbility", from, IntentData.toPath.ToString());
			// Paths 1 to 4 and 7 add their IDs, while 5 and 6 only log. Any other value, including
			// the 0 that OpenAbilityEntrance leaves behind for a later build, only logs a warning.
			switch (IntentData.toPath)
			{
			case 1:
				AjObj.Call("putDetail", "vodId", IntentData.vodId);
				AjObj.Call("putDetail", "index", IntentData.index);
				AjObj.Call("putDetail", "episode", IntentData.episode);
				break;
			case 2:
				AjObj.Call("putDetail", "pageid", IntentData.pageid);
				break;
			case 3:
				AjObj.Call("putDetail", "columnid", IntentData.columnid);
				break;
			case 4:
				AjObj.Call("putDetail", "albumid", IntentData.albumid);
				break;
			case 5:
				VRLogger.LogDebug(" V015OpenAbility toPath : 5");
				break;
			case 6:
				VRLogger.LogDebug(" V015OpenAbility toPath : 6");
				break;
			case 7:
				AjObj.Call("putDetail", "itemid", IntentData.itemid);
				AjObj.Call("putDetail", "categoryid", IntentData.categoryid);
				AjObj.Call("putDetail", "filterid", IntentData.filterid);
				break;
			default:
				VRLogger.LogWarning(" V015OpenAbility path :" + IntentData.toPath);
				break;
			}
			AjObj.Call("putDetail", "needback", IntentData.needback);
			// This is the raw IntentData.from, which can be empty even when the from argument was
			// replaced by "unknown".
			AjObj.Call("putDetail", "from", IntentData.from);
			AjObj.Call("putDetail", "channelId", IntentData.channelId);
			AjObj.Call("modifyDetailsInMap");
			VRLogger.Log("HA: PutDetail over");
		}
	}
}
