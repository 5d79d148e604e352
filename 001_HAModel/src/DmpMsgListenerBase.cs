/*
 * Default receiver for player callback messages: onMessage formats the message ID and its three
 * arguments into one line and writes it to the Unity log, and subclasses can override onMessage to
 * act on the messages instead.
 */
using System.Text;
using UnityEngine;

public class DmpMsgListenerBase
{
	public DmpMsgListenerBase()
	{
	}

	public virtual void onMessage(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, object arg2)
	{
		Debug.Log(this.LogMessage(msgID, arg0, arg1, arg2));
	}

	/// <summary>
	/// Builds a fixed prefix, the enum name, then What, extra and obj; a null obj adds nothing
	/// after obj.
	/// </summary>
	public string LogMessage(MediaPlayerBase.PlayerCallBack msgID, int arg0, int arg1, object arg2)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("<HVRPlayer>:<OnMessage>:");
		stringBuilder.Append(msgID);
		stringBuilder.Append(":What:");
		stringBuilder.Append(arg0);
		stringBuilder.Append(",extra:");
		stringBuilder.Append(arg1);
		stringBuilder.Append(",obj:");
		stringBuilder.Append(arg2);
		return stringBuilder.ToString();
	}
}
