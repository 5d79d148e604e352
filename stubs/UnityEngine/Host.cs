// Part of the stand-in for the Unity engine. NOT a Unity API: the driver of the stand-in, used by
// the host example (example/Player) and the tests in the place of the Unity player. It runs
// frames in game time, takes callbacks posted by the Android stand-ins, registers scene builders,
// points Resources at its folder, delivers pointer events, and resets everything between tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<Action> s_Posted = new List<Action>();
        private static readonly object s_Lock = new object();
        private static GameObject s_Hovered;
        // Where on the hovered object the pointer is (a fraction across its rect), or its centre.
        private static float? s_HoveredAcross;

        /// <summary>Game time per frame, in seconds (default 1/60).</summary>
        public static float FrameStep { get; set; } = 1f / 60f;

        /// <summary>The folder of Resources.Load (default "001_HAModel/Resources/").</summary>
        public static string ResourcesRoot { get; set; } = "001_HAModel/Resources/";

        /// <summary>Application.streamingAssetsPath (default "001_HAModel/StreamingAssets").</summary>
        public static string StreamingAssetsPath { get; set; } = "001_HAModel/StreamingAssets";

        /// <summary>Application.persistentDataPath (default a folder under the system's temp folder).</summary>
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");

        /// <summary>Application.platform (default Android, as in the player).</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

        /// <summary>Application.internetReachability.</summary>
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// The layers of the project's settings, by name (LayerMask.NameToLayer): Unity's built-in
        /// ones; the host adds the project's own.
        /// </summary>
        public static Dictionary<string, int> Layers { get; } = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
        };

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        private static TextWriter s_Log;

        /// <summary>Where Debug.Log* writes (standard output, as it is at the time, unless set).</summary>
        public static TextWriter Log { get => s_Log ?? Console.Out; set => s_Log = value; }

        /// <summary>Exceptions thrown by the project's messages, coroutines and posted actions (also logged, as Unity does).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            List<Action> posted;
            lock (s_Lock)
            {
                posted = new List<Action>(s_Posted);
                s_Posted.Clear();
            }
            PlayerLoop.Frame(posted);
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                PlayerLoop.Broadcast(Message.OnApplicationQuit, null);
            }
        }

        private static bool s_QuitSent;

        /// <summary>Runs frames until the game time has advanced by that many seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Runs the action at the start of the next frame (callbacks "from the Java side").</summary>
        public static void Post(Action action)
        {
            lock (s_Lock)
            {
                s_Posted.Add(action);
            }
        }

        /// <summary>SceneManager.LoadScene(name) destroys the scene's roots, then runs this builder.</summary>
        public static void RegisterScene(string name, Action builder) => SceneManagement.SceneManager.s_Builders[name] = builder;

        /// <summary>Loads a scene now (for the start of a run), as LoadScene does on the next frame.</summary>
        public static void LoadScene(string name)
        {
            if (SceneManagement.SceneManager.s_Builders.ContainsKey(name))
            {
                SceneManagement.SceneManager.LoadNow(name);
            }
            else
            {
                Debug.LogError("Scene '" + name + "' is not registered.");
            }
        }

        /// <summary>
        /// Clears the scene (no messages), time and FrameStep, PlayerPrefs, scenes, loaded prefabs,
        /// posted actions, the pointer, Exceptions, Platform, InternetReachability, the quit flag
        /// and the VR settings. The folders (ResourcesRoot, …) and Log stay as set.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in PlayerLoop.Roots())
            {
                MarkDestroyed(root);
            }
            PlayerLoop.ResetState();
            lock (s_Lock)
            {
                s_Posted.Clear();
            }
            SceneManagement.SceneManager.ResetState();
            Resources.ResetState();
            PlayerPrefs.s_Values.Clear();
            EventSystem.current = null;
            s_Hovered = null;
            QuitRequested = false;
            s_QuitSent = false;
            Exceptions.Clear();
            FrameStep = 1f / 60f;
            Platform = RuntimePlatform.Android;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.targetFrameRate = -1;
            VR.VRSettings.ResetState();
            AndroidJNI.ResetState();
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        /// <summary>Broadcasts OnApplicationFocus and OnApplicationPause in Unity's order on Android.</summary>
        public static void Pause(bool paused)
        {
            if (paused)
            {
                PlayerLoop.Broadcast(Message.OnApplicationFocus, false);
                PlayerLoop.Broadcast(Message.OnApplicationPause, true);
            }
            else
            {
                PlayerLoop.Broadcast(Message.OnApplicationPause, false);
                PlayerLoop.Broadcast(Message.OnApplicationFocus, true);
            }
        }

        /// <summary>The object at a hierarchy path "Root/Child/…" (inactive objects too), or null.</summary>
        public static GameObject FindPath(string path)
        {
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in PlayerLoop.Roots())
            {
                if (root.name == parts[0])
                {
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                    if (t != null)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>The roots of the scene, in order.</summary>
        public static GameObject[] Roots => PlayerLoop.Roots();

        /// <summary>
        /// A click as the event system makes it: pointer down, then click, each to the nearest
        /// object (the target or a parent) that handles it. False when a ray could not hit the
        /// target (inactive, its graphics not raycast targets, or under a CanvasGroup that does
        /// not block raycasts) or nothing handled it. On the hovered object it lands where Enter put
        /// the pointer.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (!CanHit(target))
            {
                return false;
            }
            PointerEventData data = NewPointerData(target, target == s_Hovered ? s_HoveredAcross : null);
            GameObject down = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            GameObject clicked = ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
            return down != null || clicked != null;
        }

        /// <summary>
        /// The pointer moves onto the target: exit to the objects it leaves, enter to the target and
        /// its parents that it was not already over, as the event system does. With across, it is
        /// that far across the target's rect (0 its left edge, 1 its right), half-way up.
        /// </summary>
        public static bool Enter(GameObject target, float? across = null)
        {
            if (!CanHit(target))
            {
                return false;
            }
            PointerEventData data = NewPointerData(target);
            List<GameObject> oldChain = Chain(s_Hovered);
            List<GameObject> newChain = Chain(target);
            foreach (GameObject go in oldChain)
            {
                if (!newChain.Contains(go))
                {
                    ExecuteEvents.Execute<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
                }
            }
            s_Hovered = target;
            s_HoveredAcross = across;
            data.pointerEnter = target;
            foreach (GameObject go in newChain)
            {
                if (!oldChain.Contains(go))
                {
                    ExecuteEvents.Execute<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
                }
            }
            return true;
        }

        /// <summary>The pointer leaves the target (and its parents), so it is over nothing.</summary>
        public static bool Exit(GameObject target)
        {
            if (target == null)
            {
                return false;
            }
            PointerEventData data = NewPointerData(target);
            List<GameObject> chain = Chain(s_Hovered != null ? s_Hovered : target);
            if (!chain.Contains(target))
            {
                chain = Chain(target);
            }
            foreach (GameObject go in chain)
            {
                ExecuteEvents.Execute<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
            }
            s_Hovered = null;
            return true;
        }

        /// <summary>The object the pointer is over (set by Enter, cleared by Exit); a ray hits no inactive one.</summary>
        public static GameObject Hovered => s_Hovered != null && s_Hovered.activeInHierarchy ? s_Hovered : null;

        /// <summary>
        /// Whether a raycast could hit the object: active, not under a CanvasGroup that lets rays
        /// through (blocksRaycasts false), and, if it has graphics, one of them a raycast target.
        /// </summary>
        private static bool CanHit(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            bool hasOwn = false;
            bool targetable = false;
            foreach (Component c in go.m_Components)
            {
                if (c is UI.Graphic g && !g.m_Destroyed)
                {
                    hasOwn = true;
                    targetable |= g.enabled && g.raycastTarget;
                }
            }
            if (hasOwn && !targetable)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        private static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                list.Add(t.gameObject);
            }
            return list;
        }

        private static PointerEventData NewPointerData(GameObject target, float? across = null)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.pointerEnter = s_Hovered;
            Vector3 at = target.transform.position;
            if (across.HasValue && target.transform is RectTransform rt)
            {
                Rect r = rt.rect;
                at = rt.TransformPoint(new Vector3(r.x + r.width * across.Value, r.y + r.height / 2f, 0f));
            }
            // No camera here: the pointer is at that point or the target's centre, seen from the origin.
            data.position = new Vector2(at.x, at.y);
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target, worldPosition = at, distance = at.magnitude };
            return data;
        }

        /// <summary>Logs an exception thrown by project code and keeps it in Exceptions; the frame goes on.</summary>
        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }
}
