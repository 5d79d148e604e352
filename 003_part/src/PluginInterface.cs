/*
 * Bridges a Unity renderer to the HvrSurface native plugin for movie playback. Awake initializes
 * the plugin and hands it the native pointer of the renderer's main texture. Update then queues an
 * Update render event each frame unless paused, and OnDestroy queues Shutdown. Static settings are
 * shared across instances and with the camera binders, which ChangeMovieType configures to pick
 * per-eye shader layouts.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;


public class PluginInterface : MonoBehaviour
{
    public enum MovieType
    {
        Type_2D,
        Type_3DLR,
        Type_3DTB
    }
    
	private static bool isPaused = false;

	private static string HVR_MOVIE_SURFACE_VERSION = "HVR MOVIE SURFACE VERSION :v2.0.0.27_SP1";
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Init")]
    private static extern void Hvr_Surface_Init();
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Set_Event_Base")]
    private static extern void Hvr_Surface_Set_Event_Base(int eventBase);
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Get_Object")]
    private static extern IntPtr Hvr_Surface_Get_Object();
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Get_Native_Window")]
    private static extern IntPtr Hvr_Surface_Get_Native_Window();
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Get_Native_Texture")]
    private static extern IntPtr Hvr_Surface_Get_Native_Texture();
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Set_Texture_Params")]
    private static extern void Hvr_Surface_Set_Texture_Params(int texWidth, int texHeight);
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_GetRenderEventFunc")]
    private static extern IntPtr Hvr_Surface_GetRenderEventFunc();
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Set_Brightness")]
    private static extern void Hvr_Surface_Set_Brightness(float brightness);
    [DllImport("HvrSurface", EntryPoint = "Hvr_Surface_Set_TextureId")]
    private static extern void Hvr_Surface_Set_TextureId(int texId);
	
	
    /// <summary>
    /// These are the render event ids sent to the plugin; the explicit 6 makes Shutdown 7, Update 8
    /// and Max_EventType 9, while Initialize stays 0.
    /// </summary>
    private enum MediaSurfaceEventType
    {
        Initialize,
        CleanFrame = 6,
        Shutdown,
        Update,
        Max_EventType
    }

    /// <summary>
    /// Static, so it is taken from the first instance's material and reused by every later Awake.
    /// </summary>
    private static Texture nativeTexture = null;

    private static IntPtr androidSurface;
    public static byte[] pixel = null;
    /// <summary>
    /// The default is 2880 by 1440, and it only reaches the plugin when GetSurface runs, so
    /// SetTexResolusion must come first to take effect.
    /// </summary>
    private static int textureWidth = 2880;
    private static int textureHeight = 1440;
    private static int _eventBase = 0;



	public static string moviePath = null;
	

    public static string GetHvrMovieSurfaceVersion()
    {
        return HVR_MOVIE_SURFACE_VERSION;
    }

    public static void StartUpdateTexture()
    {
        isPaused = false;
        Debug.Log("isPaused is false");
    }

    public static void StopUpdateTexture()
    {
        Debug.Log("isPaused is true");
        isPaused = true;
    }

    public static void SetTexResolusion(int width,int height)
    {
        textureWidth = width;
        textureHeight = height;
    }

    public static IntPtr GetSurface()
    {
        Hvr_Surface_Set_Texture_Params(textureWidth, textureHeight);
        androidSurface = Hvr_Surface_Get_Object();

        return androidSurface;
    }

    public static int eventBase
    {
        get { return _eventBase; }
        set
        {
            // The setter forwards the offset to the plugin so it receives the same base that
            // IssuePluginEvent adds to each id.
            _eventBase = value;
            Hvr_Surface_Set_Event_Base(_eventBase);
        }
    }

    private static void IssuePluginEvent(MediaSurfaceEventType eventType)
    {
        
        // GL.IssuePluginEvent queues the plugin's callback on the render thread; with base 0 an
        // Update sends id 8, and with base 100 it sends 108.
        GL.IssuePluginEvent(Hvr_Surface_GetRenderEventFunc(), (int)eventType + eventBase);
    }
    public static byte[] GetPixel()
    {
        return pixel;
    }

    public static void CleanFrame()
    {
        IssuePluginEvent(MediaSurfaceEventType.CleanFrame);
    }

    public static void SetBrightness(float brightness)
    {
        Hvr_Surface_Set_Brightness(brightness);
    }

    public static IntPtr GetNativeWindow()
    {
        return Hvr_Surface_Get_Native_Window();
    }

    public enum ShaderType
    {
        Type_Left = 1,
        Type_Right,
        Type_Up,
        Type_Down,
        Type_Common
    };

    /// <summary>
    /// Only writes the static shader types read by the camera binders in OnPreRender, so the change
    /// shows on the next rendered frame; 3DLR gives 1 and 2, 3DTB gives 3 and 4, and anything else
    /// gives 5 for both.
    /// </summary>
    public static void ChangeMovieType(MovieType movieType)
    {
        if (movieType == MovieType.Type_3DLR)
        {
            Debug.Log("plugin Type_3DLF");
            BindLeftCamera.mLeftShaderType = ShaderType.Type_Left;
            BindRightCamera.mRightShaderType = ShaderType.Type_Right;
        }
        else if (movieType == MovieType.Type_3DTB)
        {
            Debug.Log("plugin Type_3DTB");
            BindLeftCamera.mLeftShaderType = ShaderType.Type_Up;
            BindRightCamera.mRightShaderType = ShaderType.Type_Down;
        }
        else
        {
            Debug.Log("plugin Type_2D");
            BindLeftCamera.mLeftShaderType = ShaderType.Type_Common;
            BindRightCamera.mRightShaderType = ShaderType.Type_Common;
        }
            
    }

    // Use this for initialization
    void Awake()
    {
        Debug.Log("plugin Awake ," + HVR_MOVIE_SURFACE_VERSION);
        Hvr_Surface_Init();

        mediaRenderer = GetComponent<Renderer>();

        if (nativeTexture == null)
        {
            Debug.Log("plugin new nativeTexture");
            nativeTexture = mediaRenderer.sharedMaterial.mainTexture;
        }
        // The native texture pointer is narrowed to an int and passed to the plugin as its texture
        // id after the Initialize event is queued.
        int native_Texture_ID = (int)nativeTexture.GetNativeTexturePtr();
        Debug.Log("plugin unity id:" + native_Texture_ID);
        IssuePluginEvent(MediaSurfaceEventType.Initialize);
        Hvr_Surface_Set_TextureId(native_Texture_ID);
    }

    void Start()
    {
        Debug.Log("plugin Start");
        // 5 equals Type_Common, the same value the binders use for 2D.
        Shader.SetGlobalInt("tnum", 5);
        GameObject L = GameObject.Find("HVRCamera/Left Camera");
        // Camera binders are attached only if these exact hierarchy paths exist; otherwise tnum
        // keeps whatever was last set globally.
        if (null != L)
            L.AddComponent<BindLeftCamera>();

        GameObject R = GameObject.Find("HVRCamera/Right Camera");
        if (null != R)
            R.AddComponent<BindRightCamera>();
    }


    Renderer mediaRenderer;
    void Update()
    {
        // isPaused is static, so StopUpdateTexture halts updates for every instance.
        if (isPaused == false)
        {
            IssuePluginEvent(MediaSurfaceEventType.Update);
        }
    }

    public static void DestroyTexture()
    {
        Debug.Log("plugin DestroyTexture");
        IssuePluginEvent(MediaSurfaceEventType.Shutdown);
    }
    void OnDestroy()
    {
        Debug.Log("plugin OnDestroy");
        // Queues the same Shutdown event as DestroyTexture.
        IssuePluginEvent(MediaSurfaceEventType.Shutdown);
    }

}
