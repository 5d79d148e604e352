/*
 * Builds a Java-side PlayReady DRM descriptor through Unity's Android bridge, combining a license
 * trigger's server URL and custom data into one object from a lazily created shared instance.
 */
using UnityEngine;

public class PlayerCA
{
    private const string DRMInfoClassName = "com.galvorio.playerinterface.entity.DRMInfo";

    private const string InterfaceEnumClassName = "com.galvorio.hvi.ability.component.http.accessor.constants.InterfaceEnum";

    /// <summary>
    /// Read from the Java class's static field when each instance is constructed, so construction
    /// needs the Android Java runtime.
    /// </summary>
    private readonly string DRM_PLAYREADY = new AndroidJavaClass(DRMInfoClassName).GetStatic<string>("DRM_PLAYREADY");

    static PlayerCA instance;

    public PlayerCA()
    {

    }

    public static PlayerCA GetInstance()
    {
        if (instance == null)
        {
            instance = new PlayerCA();
        }
        return instance;
    }

    public AndroidJavaObject GetPlayerPlayReady(LanroVel.GetLicenseTrigger trigger)
    {
        string customInfo = "x-acquireLicense-customData: " + trigger.customData;
        // The Java constructor receives the scheme, server URL, header-formatted custom data and
        // two nulls.
        AndroidJavaObject drmInfo = new AndroidJavaObject(DRMInfoClassName, DRM_PLAYREADY, GetPlayReadyServer(trigger), customInfo, null, null);
        return drmInfo;
    }

    private string GetPlayReadyServer(LanroVel.GetLicenseTrigger trigger)
    {
        // Without a trigger, the server becomes an empty string.
        return trigger != null ? trigger.licenseURL : string.Empty;
    }
}
