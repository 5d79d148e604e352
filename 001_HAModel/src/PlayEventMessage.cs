/// <summary>
/// A lazily created singleton that forwards play-event and app-status notifications from Unity to
/// static methods of one Android Java class through AndroidJavaClass.CallStatic. The constructor
/// resolves that Java class once by name and keeps it in AjClass. Each public method checks AjClass
/// first; if it is null, the method logs an error and returns. Otherwise it calls the static Java
/// method whose name is held in the matching string field. Callers reach the object through
/// Instance, and the two-argument InitPlayEvent forwards at most once per instance because of the
/// init flag.
/// </summary>
public class PlayEventMessage
{
    private static PlayEventMessage instance;
    /// <summary>
    /// Set to true by the two-argument InitPlayEvent before the AjClass check, so a first call made
    /// while the Java class is missing still blocks every later call to that overload.
    /// </summary>
    private bool init;
    PlayEventManager mManager;
    public UnityEngine.AndroidJavaClass AjClass;
    /// <summary>
    /// Resolved once in the constructor. The method-name strings below are looked up on this class
    /// by name at each CallStatic, so each one must match a static Java method exactly.
    /// </summary>
    string aJClassName = "com.galvorio.himovie.vrsdk.hvi.monitor.playevent.api.PlayEventAPI";
    /// <summary>
    /// Java enum type in which NotifyPlayEventActionScene looks up a constant by name through
    /// HAHelper.GetEnumObj.
    /// </summary>
    string path_SceneAction = "com.galvorio.hvi.logic.api.stats.playevent.constant.ActionScene";
    string path_PlayeEventKey = "com.galvorio.hvi.logic.api.stats.playevent.constant.MappingKey";
    string initPlayEvent = "initPlayEvent";
    string notifyPlayEventStart = "notifyPlayEventStart";
    string notifyPlayEventPause = "notifyPlayEventPause";
    string notifyPlayEventPlay = "notifyPlayEventPlay";
    string notifyPlayEventEnd = "notifyPlayEventEnd";
    string notifyPlayEventPrepare = "notifyPlayEventPrepare";
    string notifyPlayEventNoCount = "notifyPlayEventNoCount";
    string notifyPlayEventActionScene = "notifyPlayEventActionScene";
    string notifyPlayEventSetParam = "notifyPlayEventSetParam";
    string notifyPlayEventInit = "notifyPlayEventInit";
    string notifyStatusEnterBackground = "notifyStatusEnterBackground";
    string notifyStatusBackToForeground = "notifyStatusBackToForeground";
    string notifyAppStart = "notifyAppStart";
    string modifyInfoInMap = "modifyInfoInMap";
    string setDataBaseName = "setDataBaseName";
    private PlayEventMessage()
    {
        init = false;
        try
        {
            VRLogger.LogDebug(aJClassName);
            // If this lookup throws, the catch only logs the message and AjClass stays null, so
            // every later call becomes a logged no-op.
            AjClass = new UnityEngine.AndroidJavaClass(aJClassName);
            if (AjClass == null)
            {
                VRLogger.LogDebug("no find playeventAPI");
            }
            else
            {
                VRLogger.LogDebug("find playeventAPI");
            }
        }
        catch (System.Exception ex)
        {
            VRLogger.LogError(ex.Message);
        }
    }
    /// <summary>
    /// The first read builds the object and resolves the Java class; every later read returns that
    /// same object.
    /// </summary>
    public static PlayEventMessage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayEventMessage();
            }
            return instance;
        }
    }
    /// <summary>
    /// This overload neither reads nor sets init, so it can forward repeatedly and does not block
    /// the two-argument overload.
    /// </summary>
    public void InitPlayEvent()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke initPlayEvent");
            return;
        }
        AjClass.CallStatic(initPlayEvent);
    }
    public void InitPlayEvent(string dbName, bool isDbExist)
    {
        if (init)
        {
            return;
        }
        init = true;
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke initPlayEvent");
            return;
        }
        // Passes the database name and the existence flag straight through to the Java
        // initPlayEvent overload that takes two arguments.
        AjClass.CallStatic(initPlayEvent, dbName, isDbExist);
    }
    public void NotifyPlayEventStart(UnityEngine.AndroidJavaObject data)
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        // The Java object is handed over as is; its contents are built by the caller.
        AjClass.CallStatic(notifyPlayEventStart, data);
    }
    public void NotifyPlayEventPause()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventPause);
    }
    public void NotifyPlayEventPlay()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventPlay);
    }
    public void NotifyPlayEventEnd()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventEnd);
    }
    public void NotifyPlayEventPrepare()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventPrepare);
    }
    public void NotifyPlayEventNoCount()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventNoCount);
    }
    public void NotifyPlayEventActionScene(int actionScene)
    {
        // Casts the int to PlayEventActionScene and uses the member name as the Java constant
        // name. If the value is not a defined member, ToString yields its digits instead, so 7
        // gives the name "7".
        string name = ((PlayEventActionScene)actionScene).ToString();
        UnityEngine.AndroidJavaObject ajo = HAHelper.GetEnumObj(path_SceneAction, name);
        // The constant is looked up before AjClass is checked, so a failed lookup logs the enum
        // path and the name even when the Java class was found.
        if (ajo == null)
        {
            VRLogger.LogError("ajo not find Path:" + path_SceneAction + ":" + name);
            return;
        }
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventActionScene, ajo);
    }
    public void NotifyPlayEventSetParam(UnityEngine.AndroidJavaObject data)
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyPlayEventSetParam, data);
    }
    public void NotifyPlayEventInit(string playEventID)
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke notifyPlayEventInit");
            return;
        }
        // Forwards the caller's id string unchanged to the Java notifyPlayEventInit method.
        AjClass.CallStatic(notifyPlayEventInit, playEventID);
    }
    public void NotifyStatusEnterBackground()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyStatusEnterBackground);
    }
    public void NotifyStatusBackToForeground()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyStatusBackToForeground);
    }
    public void NotifyAppStart()
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(notifyAppStart);
    }
    public void ModifyInfoInMap(UnityEngine.AndroidJavaObject data)
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find, invoke ");
            return;
        }
        AjClass.CallStatic(modifyInfoInMap, data);
    }
    public void SetDataBaseName(string dbName)
    {
        if (AjClass == null)
        {
            VRLogger.LogError("ajclass not find");
            return;
        }
        // Leaves init untouched, so this call works on its own, separately from InitPlayEvent.
        AjClass.CallStatic(setDataBaseName, dbName);
    }
}
