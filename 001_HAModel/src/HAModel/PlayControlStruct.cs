/*
 * Carries the parameters for a V007 or V018 playback event so they can be gathered in steps before
 * the event is sent. Both the constructor and SetParams treat a null string as "keep the current
 * value", so repeated SetParams calls build up fields. isDelay and delayTime are overwritten on
 * every call.
 */
namespace HAModel
{
	public struct PlayControlStruct
	{
		public bool isLocal;

		public string playSourceId;

		public string playSourceType;

		public string type;

		public string handw;

		public string duration;

		public string currentDuration;

		public bool isDelay;

		public float delayTime;

		public V007V018Action action;

		public string from;

		public string to;

		public PlayControlStruct(V007V018Action action, string from = null, string to = null, string playSourceId = null, string playSourceType = null, string type = null, string handw = null, string duration = null, string currentDuration = null, bool isDelay = false, float delayTime = 0f)
		{
			// Zeroes every field first, so the ?? fallbacks that follow leave unset strings null;
			// a struct constructor must assign all fields before it can read this.
			this = default(PlayControlStruct);
			this.action = action;
			this.from = from ?? this.from;
			this.to = to ?? this.to;
			this.playSourceId = playSourceId ?? this.playSourceId;
			this.playSourceType = playSourceType ?? this.playSourceType;
			this.type = type ?? this.type;
			this.duration = duration ?? this.duration;
			this.handw = handw ?? this.handw;
			this.currentDuration = currentDuration ?? this.currentDuration;
			this.isDelay = isDelay;
			this.delayTime = delayTime;
		}

		/// <summary>
		/// A Default action keeps the stored action. As a struct method, when it is called on a
		/// copy, such as one returned by a property, it changes only that copy.
		/// </summary>
		public void SetParams(V007V018Action action = V007V018Action.Default, string from = null, string to = null, string playSourceId = null, string playSourceType = null, string type = null, string handw = null, string duration = null, string currentDuration = null, bool isDelay = false, float delayTime = 0f)
		{
			this.action = ((action == V007V018Action.Default) ? this.action : action);
			this.from = from ?? this.from;
			this.to = to ?? this.to;
			this.playSourceId = playSourceId ?? this.playSourceId;
			this.playSourceType = playSourceType ?? this.playSourceType;
			this.type = type ?? this.type;
			this.duration = duration ?? this.duration;
			this.handw = handw ?? this.handw;
			this.currentDuration = currentDuration ?? this.currentDuration;
			// These two are not null-coalesced, so leaving them out resets isDelay to false and
			// delayTime to 0. For example, SetParams(to: "x") after a delayed setup clears the
			// delay.
			this.isDelay = isDelay;
			this.delayTime = delayTime;
			// Logs the arguments passed in, not the merged field values.
			VRLogger.LogDebug("HA struct: action:" + action + ",from:" + from + ",to:" + to + ",playsourceId:" + playSourceId + ",playSourceType:" + playSourceType + ",type:" + type + ",duration:" + duration + ",handw:" + handw + ",currentDuration:" + currentDuration);
		}
	}
}
