/*
 * Plain data saved as JSON: a button type and a local position.
 */
using UnityEngine;
using VRControler;

public class ScreenDistance
{
	public int ButtonType;

	public Vector3 LocalPostion;

	public ScreenDistance()
	{
	}
}
