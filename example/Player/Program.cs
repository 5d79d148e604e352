// The host example: does Unity's part for the app's scripts and no more. It points the stand-ins
// at their data, builds the two scenes (the welcome scene and "scene") with the root objects the
// scripts find by name, loads the welcome scene and runs frames as commands on standard input say:
//   wait SECONDS | click PATH [X] | enter PATH | exit PATH | key back | key trigger
//   press BUTTON | release BUTTON | swipe left|right|up|down | controller off|on | volume N
//   pause | resume | intent {"path":"/showpage","pageid":"…"} | screen | quit
// A PATH is a hierarchy path as "screen" prints it; "Name[1]" is the second active object of that
// name under its parent. "click" points at the object and presses the trigger, which clicks what
// the pointer is over. A BUTTON is one of HVRCORE.ButtonType (Trigger, Touchpad, Nav). Only "wait"
// runs frames: a key press is taken in on the frames after it.
// The Android stand-in's settings (VRSDK_INTENT, VRSDK_DENIED, VRSDK_LATENCY, …) are environment
// variables; see stubs/Android/AndroidHost.cs.
//   dotnet run --project example/Player < example/Player/session.txt
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;
using HVRCORE;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

internal static class Program
{
    // The code never names the first scene (Unity starts the first one in the build settings: the
    // one with WelcomeSceneMgr), so this name is the host's own.
    private const string WelcomeScene = "welcome";

    private static void Main()
    {
        string root = FindRoot();
        Host.ResourcesRoot = Path.Combine(root, "001_HAModel", "Resources") + "/";
        // The app's StreamingAssets, packed into its assets: the welcome videos (empty files; the
        // media player stand-in plays a clip of known length) and the agreement texts.
        Host.StreamingAssetsPath = Path.Combine(root, "001_HAModel", "StreamingAssets");
        // The project's own layer (its settings): the welcome video's cameras see only it.
        Host.Layers["WelcomeVideo"] = 11;
        Host.RegisterScene(WelcomeScene, BuildWelcome);
        Host.RegisterScene(SceneMgr.MAIN_SCENE, BuildMain);
        Host.LoadScene(WelcomeScene);

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] cmd = line.Trim().Split(new[] { ' ' }, 2);
            string arg = cmd.Length > 1 ? cmd[1].Trim() : "";
            if (cmd[0] != "")
            {
                Console.WriteLine("> " + line.Trim());
            }
            switch (cmd[0])
            {
                case "wait":
                    Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // As a user clicks: the pointer onto it ("click PATH X": at X across the object's
                    // rect, 0 its left edge, 1 its right), then a short trigger press.
                    int cut = arg.LastIndexOf(' ');
                    float? across = null;
                    if (cut > 0 && float.TryParse(arg.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
                    {
                        across = x;
                        arg = arg.Substring(0, cut);
                    }
                    if (Host.Enter(Find(arg), across))
                    {
                        // A moment (0.25 s) after the pointer arrives: the code drops clicks while
                        // a hover's 0.2 s tween runs. The trigger stays up for those frames.
                        for (int i = 0; i < 15; i++)
                        {
                            Controller.Release(ButtonType.Trigger);
                        }
                        Controller.Press(ButtonType.Trigger);
                        Controller.Release(ButtonType.Trigger);
                    }
                    else
                    {
                        Say(false);
                    }
                    break;
                case "enter":
                    Say(Host.Enter(Find(arg)));
                    break;
                case "exit":
                    Say(Host.Exit(Find(arg)));
                    break;
                case "key" when arg == "back":
                    // The back key is the controller's Nav button, pressed for less than a second
                    // (a long press is ignored): down on the next frame, up on the one after.
                    Controller.Press(ButtonType.Nav);
                    Controller.Release(ButtonType.Nav);
                    break;
                case "key" when arg == "trigger":
                    Controller.Press(ButtonType.Trigger);
                    Controller.Release(ButtonType.Trigger);
                    break;
                case "press":
                    Controller.Press((ButtonType)Enum.Parse(typeof(ButtonType), arg, true));
                    break;
                case "release":
                    Controller.Release((ButtonType)Enum.Parse(typeof(ButtonType), arg, true));
                    break;
                case "swipe":
                    Swipe((Controller.SwipeDirection)Enum.Parse(typeof(Controller.SwipeDirection), arg, true));
                    break;
                case "controller":
                    Controller.Connected = arg == "on";
                    break;
                case "volume":
                    AndroidHost.SetVolume(int.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "pause":
                case "resume":
                    AndroidHost.Pause(cmd[0] == "pause");
                    break;
                case "intent":
                    android.content.Intent intent = new android.content.Intent();
                    foreach (KeyValuePair<string, JToken> kv in JObject.Parse(arg))
                    {
                        intent.putExtra(kv.Key, (string)kv.Value);
                    }
                    AndroidHost.Launch(intent);
                    break;
                case "screen":
                    foreach (GameObject go in Host.Roots)
                    {
                        Print(go.transform, 0);
                    }
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("  unknown command");
                    break;
            }
        }
    }

    /// <summary>
    /// The object at a hierarchy path; "Name[n]" is the n-th (from 0) of the active objects so named
    /// under the same parent, as "screen" lists them.
    /// </summary>
    private static GameObject Find(string path)
    {
        IEnumerable<Transform> level = Host.Roots.Select(go => go.transform);
        Transform found = null;
        foreach (string segment in path.Split('/'))
        {
            string name = segment;
            int index = 0;
            int open = segment.LastIndexOf('[');
            if (open > 0 && segment.EndsWith("]") && int.TryParse(segment.Substring(open + 1, segment.Length - open - 2), out index))
            {
                name = segment.Substring(0, open);
            }
            found = level.Where(t => t.name == name).OrderBy(t => t.gameObject.activeSelf ? 0 : 1).ElementAtOrDefault(index);
            if (found == null)
            {
                return null;
            }
            level = Enumerable.Range(0, found.childCount).Select(found.GetChild);
        }
        return found.gameObject;
    }

    /// <summary>
    /// A swipe on the touchpad (0-1 each way, up is +y): the finger goes down on one side, moves to
    /// the other and lifts; the controller reports the swipe.
    /// </summary>
    private static void Swipe(Controller.SwipeDirection direction)
    {
        Vector2 from = direction == Controller.SwipeDirection.Left ? new Vector2(0.8f, 0.5f)
            : direction == Controller.SwipeDirection.Right ? new Vector2(0.2f, 0.5f)
            : direction == Controller.SwipeDirection.Up ? new Vector2(0.5f, 0.2f)
            : new Vector2(0.5f, 0.8f);
        Controller.Touch(from);
        Controller.Touch(new Vector2(1f, 1f) - from);
        Controller.Lift();
        Controller.Swipe(direction);
    }

    private static void Say(bool done)
    {
        if (!done)
        {
            Console.WriteLine("  no active object there takes it");
        }
    }

    /// <summary>The repository: the first folder up from here or from the program that holds 001_HAModel.</summary>
    private static string FindRoot()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                if (Directory.Exists(Path.Combine(d.FullName, "001_HAModel")))
                {
                    return d.FullName;
                }
            }
        }
        return Directory.GetCurrentDirectory();
    }

    private static void Print(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // What a user sees: no inactive object, nothing under a CanvasGroup faded out to nothing.
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (!go.activeInHierarchy || (group != null && group.alpha == 0f))
        {
            return;
        }
        Text text = go.GetComponent<Text>();
        Console.WriteLine(new string(' ', depth * 2) + go.name + (text != null && text.enabled ? ": " + text.text : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
    }

    // ---- the scenes ----

    private static readonly List<GameObject> s_Roots = new List<GameObject>();

    private static void BuildWelcome()
    {
        BuildHVR();
        Make("WelcomeManager", "WelcomeSceneMgr", "SceneMgr");
        // The welcome video's screen: the video surface plugin draws the player's frames on it.
        Make("WelcomeVideo/WelcomeScreen16_9_HW", "Renderer", "PluginInterface");
        Set("WelcomeVideo/WelcomeScreen16_9_HW", "Renderer", "sharedMaterial", Resources.Load<Material>("Material/WelcomeVideo"));
        Make("WelcomeVideo/MaskObject");
        Set("WelcomeManager", "WelcomeSceneMgr", "WelcomeScreen16_9_HW", "@WelcomeVideo/WelcomeScreen16_9_HW");
        Set("WelcomeManager", "WelcomeSceneMgr", "MaskObject", "@WelcomeVideo/MaskObject");
        Activate();
    }

    private static void BuildMain()
    {
        BuildHVR();
        Make("MyProject/ProjectMgr", "AnimCurve", "AllAnimCurves", "HWTweenEngine", "ImageDownloader", "HAHelper", "UIMgr", "ProjectMgr");
        foreach (char curve in "ABCDEF")
        {
            Set("MyProject/ProjectMgr", "AllAnimCurves", "animCurve" + curve, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
        }
        Make("MyProject/UICanvas", "Canvas");
        Make("MyProject/Background/Ground");
        Make("MyProject/Background/Space/Earth");
        Make("GlobalMask/Box");
        Make("GlobalMask", "Canvas", "GlobalMask");
        Make("HVR/CameraAndControllers/Camera/FadeSphere", "Renderer", "UIFadeInOut");
        Set("HVR/CameraAndControllers/Camera/FadeSphere", "Renderer", "sharedMaterial", Resources.Load<Material>("Material/Fade"));
        Activate();
    }

    /// <summary>The headset rig: cameras, the controller and the input module.</summary>
    private static void BuildHVR()
    {
        Make("HVR/CameraAndControllers/Camera/HVRCamera", "HVRLayoutCore", "HVRRenderMgrCore");
        Make("HVR/CameraAndControllers/Camera/Main Camera", "Camera", "AudioListener");
        Make("HVR/CameraAndControllers/Camera/Main Camera/left", "Camera");
        Make("HVR/CameraAndControllers/Camera/Main Camera/right", "Camera");
        Make("HVR/CameraAndControllers/Camera/LockViewCameras");
        Make("HVR/CameraAndControllers/Controller/Model", "HvrControllerVisual");
        Set("HVR/CameraAndControllers/Controller/Model", "HvrControllerVisual", "CameraObject", "@HVR/CameraAndControllers/Camera");
        Set("HVR/CameraAndControllers/Controller/Model", "HvrControllerVisual", "ControllerObject", "@HVR/CameraAndControllers/Controller/Model");
        Make("HVR/CameraAndControllers/Controller/HVR_Laser");
        Make("HVR/EventSystem", "EventSystem", "VRControllerInputModule", "PluginsHvrInputManager");
        // ChangeVRType keeps the left eye camera that HVRLayoutCore publishes on its Awake (the
        // controller model is placed beside it), so it sits below HVRCamera: Awake runs down the rig.
        Make("HVR/CameraAndControllers/Camera/Main Camera", "ChangeVRType");
        Make("HVR", "CameraMask");
        Set("HVR/CameraAndControllers/Camera/Main Camera", "ChangeVRType", "HVRCamera", "@HVR/CameraAndControllers/Camera/HVRCamera");
        Set("HVR/CameraAndControllers/Camera/Main Camera", "ChangeVRType", "Camera", "@HVR/CameraAndControllers/Camera/Main Camera");
        Set("HVR/CameraAndControllers/Camera/Main Camera", "ChangeVRType", "AudioListener", "@HVR/CameraAndControllers/Camera/Main Camera");
        Set("HVR", "CameraMask", "HVR", "@HVR");
    }

    /// <summary>Makes the objects along the path (a new root stays inactive until Activate) and adds the components, by type name.</summary>
    private static GameObject Make(string path, params string[] components)
    {
        string[] names = path.Split('/');
        GameObject go = Host.FindPath(names[0]);
        if (go == null)
        {
            go = new GameObject(names[0]);
            go.SetActive(false);
            s_Roots.Add(go);
        }
        for (int i = 1; i < names.Length; i++)
        {
            Transform child = go.transform.Find(names[i]);
            if (child == null)
            {
                child = new GameObject(names[i]).transform;
                child.SetParent(go.transform, false);
            }
            go = child.gameObject;
        }
        foreach (string name in components)
        {
            go.AddComponent(ComponentType(name));
        }
        return go;
    }

    /// <summary>Sets a field or property of a component: a value, or "@path" for an object of the scene as the member's type.</summary>
    private static void Set(string path, string component, string member, object value)
    {
        Component c = Host.FindPath(path).GetComponent(ComponentType(component));
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo f = null;
        for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
        {
            f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
        }
        PropertyInfo p = f == null ? c.GetType().GetProperty(member) : null;
        Type type = f != null ? f.FieldType : p.PropertyType;
        if (value is string s && s.StartsWith("@"))
        {
            GameObject target = Host.FindPath(s.Substring(1));
            value = type == typeof(GameObject) ? target
                : type == typeof(Transform) ? target.transform
                : (object)target.GetComponent(type);
        }
        if (f != null)
        {
            f.SetValue(c, value);
        }
        else
        {
            p.SetValue(c, value);
        }
    }

    /// <summary>The roots made since the last call become active: Awake and OnEnable run, root by root.</summary>
    private static void Activate()
    {
        foreach (GameObject go in s_Roots)
        {
            go.SetActive(true);
        }
        s_Roots.Clear();
    }

    private static Type ComponentType(string name)
    {
        foreach (Assembly a in new[] { typeof(ProjectMgr).Assembly, typeof(GameObject).Assembly, typeof(Controller).Assembly, typeof(UnityEngine.EventSystems.EventSystem).Assembly })
        {
            foreach (Type t in a.GetTypes())
            {
                if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                {
                    return t;
                }
            }
        }
        throw new ArgumentException("no component type " + name);
    }
}
