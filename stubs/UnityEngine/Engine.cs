// Part of the stand-in for the Unity engine: the engine services. Application, Debug (to the
// host's log, standard output by default), PlayerPrefs (in memory), Resources (prefab JSON, text
// assets and placeholder art under Host.ResourcesRoot), SceneManager (scenes are builders that the
// host registers), GL, Shader globals, LayerMask, WWW on local files, the VR settings and
// tracking, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        /// <summary>Host.Platform (Android by default).</summary>
        public static RuntimePlatform platform => Host.Platform;

        /// <summary>Host.InternetReachability.</summary>
        public static NetworkReachability internetReachability => Host.InternetReachability;

        public static bool isEditor => false;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Host.StreamingAssetsPath, a plain folder path (WWW reads it as a file).</summary>
        public static string streamingAssetsPath => Host.StreamingAssetsPath;

        /// <summary>Sets Host.QuitRequested; OnApplicationQuit is sent at the end of the frame.</summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(null, message);
        public static void Log(object message, Object context) => Write(null, message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        internal static void LogException(Exception e) => Write("Exception: ", e);

        private static void Write(string prefix, object message)
        {
            TextWriter log = Host.Log;
            if (log != null)
            {
                lock (log)
                {
                    log.WriteLine(prefix + (message ?? "Null"));
                }
            }
        }
    }

    /// <summary>In memory, for the run (Host.Reset clears it).</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetString(string key, string value) => s_Values[key] = value ?? "";
        public static string GetString(string key, string defaultValue) => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void Save()
        {
        }
    }

    /// <summary>
    /// Loads from Host.ResourcesRoot: a prefab is "&lt;path&gt;.json" (see Prefabs.cs), a TextAsset
    /// "&lt;path&gt;.json" or "&lt;path&gt;.txt"; textures, sprites and audio clips are missing art and come back
    /// as blank placeholders. Loaded assets are kept, so a path gives the same object each time.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The file at a path under Host.ResourcesRoot: Unity's resource paths ignore case, so a
        /// part that does not match exactly is matched without case. Null when there is none.
        /// </summary>
        internal static string FindFile(string relativePath)
        {
            string found = Host.ResourcesRoot;
            foreach (string part in relativePath.Split('/'))
            {
                string exact = Path.Combine(found, part);
                if (File.Exists(exact) || Directory.Exists(exact))
                {
                    found = exact;
                    continue;
                }
                if (!Directory.Exists(found))
                {
                    return null;
                }
                string folder = found;
                found = null;
                foreach (string entry in Directory.EnumerateFileSystemEntries(folder))
                {
                    if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
                    {
                        found = entry;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
            }
            return File.Exists(found) ? found : null;
        }

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ResetState()
        {
            s_Cache.Clear();
            Prefabs.ResetState();
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            Object result = LoadUncached(path, type);
            if (result != null)
            {
                s_Cache[key] = result;
            }
            return result;
        }

        private static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            }
            if (type == typeof(Material))
            {
                Material material = new Material(Shader.Find("Standard")) { name = Path.GetFileName(path) };
                material.mainTexture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                return material;
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = Path.GetFileName(path) };
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = Path.GetFileName(path) };
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                if (type == typeof(Object))
                {
                    GameObject prefab = Prefabs.Load(path);
                    if (prefab != null)
                    {
                        return prefab;
                    }
                }
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = FindFile(path + ext);
                    if (file != null)
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    }
                }
                return null;
            }
            if (type == typeof(GameObject))
            {
                return Prefabs.Load(path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefabs.Load(path);
                return prefab == null ? null : prefab.GetComponent(type);
            }
            return null;
        }

        /// <summary>Completes on the next frame.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            Host.Post(() => op.m_Done = true);
            return op;
        }
    }

    public static class GL
    {
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private delegate void RenderEvent(int eventID);

        /// <summary>The render thread calls the plugin's function with the event; here it is called at once.</summary>
        public static void IssuePluginEvent(IntPtr callback, int eventID)
        {
            if (callback != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer<RenderEvent>(callback)(eventID);
            }
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_GlobalInts = new Dictionary<string, int>();

        private Shader()
        {
        }

        /// <summary>Shaders are not built here: any name gives a shader object of that name.</summary>
        public static Shader Find(string name) => new Shader { name = name };

        public static void SetGlobalInt(string name, int value) => s_GlobalInts[name] = value;
    }

    public struct LayerMask
    {
        /// <summary>The layer's number in Host.Layers, or -1.</summary>
        public static int NameToLayer(string layerName) => layerName != null && Host.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    /// <summary>Reads a local file ("file://…" URL or plain path) at once; any other URL fails.</summary>
    public sealed class WWW : IDisposable
    {
        private readonly byte[] m_Bytes;

        public WWW(string url)
        {
            string path = url ?? "";
            if (path.StartsWith("file://"))
            {
                path = path.Substring("file://".Length);
            }
            if (path.Contains("://"))
            {
                error = "Cannot connect to destination host";
            }
            else if (!File.Exists(path))
            {
                error = "Couldn't open file " + path;
            }
            else
            {
                m_Bytes = File.ReadAllBytes(path);
            }
        }

        internal bool isDone => true;
        public string error { get; }
        public string text => m_Bytes == null ? "" : System.Text.Encoding.UTF8.GetString(m_Bytes);

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (m_Bytes != null)
            {
                tex.LoadImage(m_Bytes);
            }
        }

        public void Dispose()
        {
        }
    }

    // ---- inspector attributes ----

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>AddComponent adds the required components first (a RectTransform replaces the Transform).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are not written: a scene name maps to a builder that the host registers
    /// (Host.RegisterScene). Loading destroys the scene's roots except DontDestroyOnLoad ones,
    /// then runs the builder, on the next frame.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        private static readonly List<(string Name, AsyncOperation Op)> s_Pending = new List<(string, AsyncOperation)>();

        internal static void ResetState()
        {
            s_Builders.Clear();
            s_Pending.Clear();
        }

        public static void LoadScene(string sceneName)
        {
            if (Known(sceneName))
            {
                s_Pending.Add((sceneName, null));
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add((sceneName, op));
            return op;
        }

        private static bool Known(string sceneName)
        {
            if (sceneName != null && s_Builders.ContainsKey(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        /// <summary>At the start of a frame: loads the first pending scene whose activation is allowed.</summary>
        internal static void RunPendingLoad()
        {
            if (s_Pending.Count == 0)
            {
                return;
            }
            (string name, AsyncOperation op) = s_Pending[0];
            if (op != null)
            {
                op.m_Loaded = true;
                if (!op.allowSceneActivation)
                {
                    return;
                }
            }
            s_Pending.RemoveAt(0);
            LoadNow(name);
            if (op != null)
            {
                op.m_Done = true;
            }
        }

        internal static void LoadNow(string name)
        {
            PlayerLoop.DestroyRoots(true);
            if (s_Builders.TryGetValue(name, out Action builder))
            {
                try
                {
                    builder();
                }
                catch (Exception e)
                {
                    Host.ReportException(e);
                }
            }
        }
    }
}

namespace UnityEngine.VR
{
    public enum VRNode
    {
        CenterEye = 2
    }

    /// <summary>Device settings: LoadDeviceByName records the name, which is loaded on the next frame.</summary>
    public static class VRSettings
    {
        private static readonly string[] s_Supported = { "None", "cardboard" };

        internal static void ResetState()
        {
            enabled = false;
            loadedDeviceName = "";
        }

        public static bool enabled { get; set; }

        public static string loadedDeviceName { get; private set; } = "";

        public static string[] supportedDevices => (string[])s_Supported.Clone();

        public static void LoadDeviceByName(string deviceName)
        {
            Host.Post(() => loadedDeviceName = deviceName ?? "");
        }
    }

    /// <summary>The headset does not move here: the tracked rotation is the identity.</summary>
    public static class InputTracking
    {
        public static Quaternion GetLocalRotation(VRNode node) => Quaternion.identity;
    }
}

namespace UnityEngine.XR
{
    // The project imports this namespace (PlayView) and takes nothing from it.
    internal static class NamespaceMarker
    {
    }
}
