/*
 * Turns on monocular display at start, only when HVR is the current VR type.
 */
using HVRCORE;
using UnityEngine;

/// <summary>
/// 单眼模式
/// </summary>
public class OneEye : MonoBehaviour
{
	void Start()
	{
		if (ChangeVRType.Instance.CurrentIsHVR)
		{
			HvrApi.GetRenderHandle().EnableMonocularDisplay(true);
		}
	}
}
