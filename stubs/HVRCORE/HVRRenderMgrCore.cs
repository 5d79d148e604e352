// Stands in for the headset SDK's render manager component, which sits on the HVR camera rig.
// The code only finds it (FindObjectOfType) and parents objects under it.
using UnityEngine;

namespace HVRCORE
{
	public class HVRRenderMgrCore : MonoBehaviour
	{
	}
}
