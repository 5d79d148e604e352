/*
 * Adds an extension that calls a void Java method by name and JNI signature, passing raw jvalue
 * arguments.
 */
using System;
using UnityEngine;

public static class JavaObjectExtend
{
	public static void CallVoidMethod(this AndroidJavaObject jo, string methodName, string signature, jvalue[] parms)
	{
		IntPtr methodID = AndroidJNI.GetMethodID(jo.GetRawClass(), methodName, signature);
		AndroidJNI.CallVoidMethod(jo.GetRawObject(), methodID, parms);
	}
}
