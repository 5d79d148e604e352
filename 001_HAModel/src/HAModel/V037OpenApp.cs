/*
 * Wraps the Java V037 app-open event, which takes no constructor arguments.
 */
using UnityEngine;

namespace HAModel
{
	public class V037OpenApp : BaseHAObj
	{
		public V037OpenApp()
		{
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v037.V037OpenApp");
		}
	}
}
