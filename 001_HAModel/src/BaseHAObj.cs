/*
 * Base class for the analytics wrappers. Subclasses create the Java event in AjObj, and when they
 * also set packagePath to a Java mapping enum they can edit the event's info map by key name.
 */
using UnityEngine;

public class BaseHAObj
{
	protected string packagePath;

	public AndroidJavaObject AjObj { get; protected set; }

	public void ModifyInfoInMap(string target, string value)
	{
		if (AjObj == null)
		{
			VRLogger.LogError("HA: AjObj is null!");
			return;
		}
		if (string.IsNullOrEmpty(packagePath))
		{
			VRLogger.LogError("HA: packagePath is null!");
			return;
		}
		// The target is resolved through the enum's valueOf, so a key that is not an exact
		// constant name fails on the Java side.
		AndroidJavaObject enumObj = HAHelper.GetEnumObj(packagePath, target);
		AjObj.Call("modifyInfoInMap", enumObj, value);
		enumObj.Dispose();
	}

	public void RemoveInfoInMap(string target)
	{
		if (AjObj == null)
		{
			VRLogger.LogError("HA: AjObj is null!");
		}
		else
		{
			// Unlike ModifyInfoInMap, this passes the plain string key, so it does not need
			// packagePath.
			AjObj.Call("removeInfoInMap", target);
		}
	}
}
