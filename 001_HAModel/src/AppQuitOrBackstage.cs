/*
 * Reports exit analytics before the app goes away. QuitAndHa sends the exit event, stops the DMP
 * service, saves player configuration and then quits. The upgrade variant first reports a
 * cancelled forced upgrade and then does the same. BackstageHa sends only the exit event.
 */
using HAModel;
using UnityEngine;

/// <summary>
/// App quit or backstage analytics.
/// </summary>
public static class AppQuitOrBackstage
{
	public static void QuitAndHa()
	{
		VRLogger.LogDebug("Quit the application");
		AndroidJavaObject obj = new V038Exit().AjObj;
		HACaller.CallAnalyticsEvent(obj);
		DmpPlayer.StopDmpService();
		PlayerConfigure.Instance.SaveAll();
		UnityEngine.Application.Quit();
	}

	public static void QuitAndHaFromUpgrade()
	{
		V055Upgrade v = new V055Upgrade(V055Type.ForceUpgrade.ToString("D"), V055Action.Cancel.ToString("D"));
		HACaller.CallAnalyticsEvent(v.AjObj);
		QuitAndHa();
	}

	public static void BackstageHa()
	{
		AndroidJavaObject obj = new V038Exit().AjObj;
		HACaller.CallAnalyticsEvent(obj);
	}
}
