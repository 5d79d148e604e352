/*
 * Builds the Java V014 list-click event from the action type string alone.
 */
using UnityEngine;

namespace HAModel
{
	public class V014ListsClick : BaseHAObj
	{
		public V014ListsClick(string action_type)
		{
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v014.V014ListsClick", action_type);
		}
	}
}
