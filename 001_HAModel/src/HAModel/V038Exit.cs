/*
 * Wraps the argument-less Java V038 exit event sent by AppQuitOrBackstage.
 */
using UnityEngine;

namespace HAModel
{
	public class V038Exit : BaseHAObj
	{
		public V038Exit()
		{
			AjObj = new AndroidJavaObject("com.galvorio.himovie.vrsdk.hvi.monitor.type.v038.V038Exit");
		}
	}
}
