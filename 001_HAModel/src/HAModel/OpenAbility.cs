/*
 * Handles entry through an intent. IntentData.from, replaced by "unknown" when empty, updates
 * channel data through ProjectMgr and is sent in the V015 event. IntentData.toPath is reset to 0
 * only afterwards, because V015OpenAbility reads it while building the event.
 */
using UnityEngine;

namespace HAModel
{
	public static class OpenAbility
	{
		public static void OpenAbilityEntrance()
		{
			VRLogger.LogDebug("v015 OpenAbilityEntrance inSide:" + IntentData.inSide);
			var text = IntentData.from;
			var channelId = IntentData.channelId;
			if (string.IsNullOrEmpty(text))
			{
				text = "unknown";
			}
			if (IntentData.inSide)
			{
				ProjectMgr.ChangeChannelTypeAndId(text, channelId);
			}
			else
			{
				ProjectMgr.UpdateInitComData(text, channelId);
			}
			OpenAbilityHa(text);
			IntentData.toPath = 0;
			VRLogger.Log("HA: OpenAbilityHa OVER");
		}

		public static void OpenAbilityHa(string from)
		{
			AndroidJavaObject obj = new V015OpenAbility(from).AjObj;
			HACaller.CallAnalyticsEvent(obj);
		}
	}
}
