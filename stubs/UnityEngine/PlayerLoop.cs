// Part of the stand-in for the Unity engine: the player loop. MonoBehaviour with its messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnPreRender, OnDisable, OnDestroy,
// application messages), coroutines and their yield instructions, Invoke, Time, and the frame
// itself, run in game time advanced by a fixed step per frame. Host.cs drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in PlayerLoop.s_Coroutines.ToArray())
            {
                if (co.m_Owner == this && co.m_Routine == routine)
                {
                    co.Stop();
                }
            }
        }

        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this);

        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, Math.Max(repeatRate, 0.0001f));

        public void CancelInvoke(string methodName) => PlayerLoop.s_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);

        public bool IsInvoking(string methodName) => PlayerLoop.s_Invokes.Exists(i => i.Owner == this && i.Method == methodName);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }
    }

    /// <summary>A running coroutine. Yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntilTime;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine()
        {
        }

        internal void Stop()
        {
            m_Done = true;
            PlayerLoop.s_Coroutines.Remove(this);
        }
    }

    /// <summary>An operation that completes on a later frame (scene loads, unloading assets).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal bool m_Loaded;

        public bool isDone => m_Done;

        /// <summary>0, then 0.9 once loaded (held there while activation is not allowed), then 1.</summary>
        public float progress => m_Done ? 1f : (m_Loaded ? 0.9f : 0f);

        /// <summary>A scene load waits at progress 0.9 until this is true.</summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        internal static float s_Time;
        internal static int s_FrameCount;

        /// <summary>The fixed frame step (Host.FrameStep).</summary>
        public static float deltaTime => Host.FrameStep;
        public static float time => s_Time;
        /// <summary>Game time too, so that runs repeat.</summary>
        public static float realtimeSinceStartup => s_Time;
        public static int frameCount => s_FrameCount;
    }

    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        FixedUpdate,
        Update,
        LateUpdate,
        OnPreRender,
        OnDisable,
        OnDestroy,
        OnApplicationPause,
        OnApplicationFocus,
        OnApplicationQuit,
        Count
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour Owner;
        public string Method;
        public float Due;
        public float Repeat;
        public int Frame;
    }

    /// <summary>The scene, the frame and the message dispatch. Host is its public face.</summary>
    internal static class PlayerLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_ByName = new Dictionary<(Type, string), MethodInfo>();

        internal static void ResetState()
        {
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            Time.s_Time = 0f;
            Time.s_FrameCount = 0;
        }

        // ---- scene roots ----

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);

        internal static int RootIndex(GameObject go) => s_Roots.IndexOf(go);

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (s_Roots.Remove(go))
            {
                s_Roots.Insert(Math.Max(0, Math.Min(index, s_Roots.Count)), go);
            }
        }

        internal static GameObject[] Roots() => s_Roots.ToArray();

        /// <summary>Active objects of the scene, depth first in hierarchy order.</summary>
        internal static List<GameObject> AllActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in s_Roots.ToArray())
            {
                CollectActive(root, list);
            }
            return list;
        }

        private static void CollectActive(GameObject go, List<GameObject> list)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CollectActive(child.m_GameObject, list);
            }
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllActiveObjects())
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour mb && mb.enabled && !mb.m_Destroyed)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        // ---- messages ----

        private static MethodInfo[] MessagesOf(Type type)
        {
            if (s_Messages.TryGetValue(type, out MethodInfo[] found))
            {
                return found;
            }
            MethodInfo[] methods = new MethodInfo[(int)Message.Count];
            for (int i = 0; i < methods.Length; i++)
            {
                int argc = i == (int)Message.OnApplicationPause || i == (int)Message.OnApplicationFocus ? 1 : 0;
                methods[i] = FindMethod(type, ((Message)i).ToString(), argc);
            }
            s_Messages[type] = methods;
            return methods;
        }

        /// <summary>A method of that name (any visibility, base classes too) taking argc parameters.</summary>
        private static MethodInfo FindMethod(Type type, string name, int argc)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static void Send(Behaviour b, Message message, object arg = null)
        {
            if (!(b is MonoBehaviour mb))
            {
                return;
            }
            MethodInfo m = MessagesOf(mb.GetType())[(int)message];
            if (m == null)
            {
                return;
            }
            object result = Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            if (message == Message.Start && result is IEnumerator routine && mb.isActiveAndEnabled)
            {
                StartCoroutine(mb, routine);
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Invoke: a method by name with no parameter or one parameter.</summary>
        internal static bool CallByName(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = MethodByName(mb.GetType(), name, value != null);
            if (m == null)
            {
                return false;
            }
            Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        private static MethodInfo MethodByName(Type type, string name, bool withArg)
        {
            if (!s_ByName.TryGetValue((type, name + withArg), out MethodInfo m))
            {
                m = (withArg ? FindMethod(type, name, 1) : null) ?? FindMethod(type, name, 0);
                s_ByName[(type, name + withArg)] = m;
            }
            return m;
        }

        /// <summary>
        /// Awake (once) then OnEnable, for a behaviour on an active object; after its Awake, as its
        /// object starts, OnApplicationPause(false) once, as Unity sends it.
        /// </summary>
        internal static void AwakeAndEnable(Behaviour b)
        {
            bool awaking = !b.m_Awoken;
            if (awaking)
            {
                b.m_Awoken = true;
                Send(b, Message.Awake);
            }
            if (b.enabled && !b.m_EnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Send(b, Message.OnEnable);
            }
            if (awaking && b.enabled && !b.m_Destroyed)
            {
                Send(b, Message.OnApplicationPause, false);
            }
        }

        /// <summary>The object became active in the hierarchy: Awake/OnEnable down its active subtree.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && !b.m_Destroyed && go.activeInHierarchy)
                {
                    AwakeAndEnable(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        /// <summary>The object stopped being active: OnDisable and coroutines stopped down its subtree.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b)
                {
                    if (b.m_EnableCalled)
                    {
                        b.m_EnableCalled = false;
                        Send(b, Message.OnDisable);
                    }
                    if (b is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        /// <summary>A message to every active behaviour of the scene (OnApplicationPause, …).</summary>
        internal static void Broadcast(Message message, object arg)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (!mb.m_Destroyed)
                {
                    Send(mb, message, arg);
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                Transform parent = go.m_Transform.m_Parent;
                if (parent != null)
                {
                    parent.m_Children.Remove(go.m_Transform);
                }
                else
                {
                    RemoveRoot(go);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted: destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.m_EnableCalled)
                    {
                        b.m_EnableCalled = false;
                        Send(b, Message.OnDisable);
                    }
                    if (b.m_Awoken)
                    {
                        Send(b, Message.OnDestroy);
                    }
                }
                ForgetComponent(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed)
                {
                    Send(b, Message.OnDestroy);
                }
                ForgetComponent(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            go.m_Destroyed = true;
        }

        private static void ForgetComponent(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                s_Invokes.RemoveAll(i => i.Owner == mb);
            }
            if (c is EventSystems.EventSystem es && EventSystems.EventSystem.current == es)
            {
                EventSystems.EventSystem.current = null;
            }
        }

        /// <summary>Destroys every root of the scene (scene change, Host.Reset).</summary>
        internal static void DestroyRoots(bool keepDontDestroyOnLoad)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!(keepDontDestroyOnLoad && root.m_DontDestroyOnLoad))
                {
                    DestroyNow(root);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == owner)
                {
                    co.Stop();
                }
            }
        }

        /// <summary>Runs the coroutine to its next yield; nested IEnumerators run inline.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Host.ReportException(e);
                    co.Stop();
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.Stop();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_YieldFrame = Time.s_FrameCount;
                co.m_WaitUntilTime = y is WaitForSeconds w ? Time.s_Time + w.m_Seconds : 0f;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return Time.s_Time >= co.m_WaitUntilTime - 1e-5f && co.m_YieldFrame < Time.s_FrameCount;
                case WaitUntil wu:
                    try
                    {
                        return wu.m_Predicate();
                    }
                    catch (Exception e)
                    {
                        Host.ReportException(e);
                        co.Stop();
                        return false;
                    }
                case Coroutine other:
                    return other.m_Done && co.m_YieldFrame < Time.s_FrameCount;
                case AsyncOperation op:
                    return op.isDone && co.m_YieldFrame < Time.s_FrameCount;
                case WWW www:
                    return www.isDone && co.m_YieldFrame < Time.s_FrameCount;
                default:
                    return co.m_YieldFrame < Time.s_FrameCount;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || !Object.IsAlive(co.m_Owner))
                {
                    continue;
                }
                bool ready = endOfFrame ? co.m_Wait is WaitForEndOfFrame : Ready(co);
                if (ready && !co.m_Done)
                {
                    Advance(co);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (MethodByName(owner.GetType(), method, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.s_Time + time, Repeat = repeat, Frame = Time.s_FrameCount });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(entry) || Time.s_Time < entry.Due - 1e-5f || entry.Frame >= Time.s_FrameCount)
                {
                    continue;
                }
                if (!entry.Owner.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                if (entry.Repeat > 0f)
                {
                    entry.Due += entry.Repeat;
                }
                else
                {
                    s_Invokes.Remove(entry);
                }
                CallByName(entry.Owner, entry.Method, null);
            }
        }

        // ---- the frame ----

        internal static void Frame(List<Action> posted)
        {
            if (Time.s_FrameCount > 0)
            {
                Time.s_Time += Host.FrameStep;
            }
            Time.s_FrameCount++;
            foreach (Action action in posted)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Host.ReportException(e);
                }
            }
            SceneManagement.SceneManager.RunPendingLoad();
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Send(mb, Message.Start);
                }
            }
            Each(behaviours, Message.FixedUpdate);
            RunInvokes();
            Each(behaviours, Message.Update);
            RunCoroutines(false);
            Each(behaviours, Message.LateUpdate);
            Render();
            RunCoroutines(true);
            foreach (Object obj in s_PendingDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            s_PendingDestroy.Clear();
        }

        /// <summary>
        /// Rendering, after LateUpdate: nothing is drawn, but each enabled camera, in hierarchy
        /// order, sends OnPreRender to its object's behaviours just before it would draw.
        /// </summary>
        private static void Render()
        {
            foreach (GameObject go in AllActiveObjects())
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam != null && cam.enabled)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.isActiveAndEnabled && !mb.m_Destroyed)
                        {
                            Send(mb, Message.OnPreRender);
                        }
                    }
                }
            }
        }

        private static void Each(List<MonoBehaviour> behaviours, Message message)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Started && mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }
    }
}
