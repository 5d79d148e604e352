// Part of the stand-in for the Unity engine: the object model. Object (names, Instantiate,
// Destroy, Unity's "== null" for destroyed objects), GameObject (the scene tree, active flags,
// tags, components, Find), Component, Behaviour and Transform/RectTransform.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value); }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";

        internal static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed;

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool a = IsAlive(x);
            bool b = IsAlive(y);
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return !IsAlive(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        private static Object Clone(Object original, Transform parent)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Cloner.Clone(original, parent);
        }

        /// <summary>Destroys at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (IsAlive(obj))
            {
                PlayerLoop.ScheduleDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                PlayerLoop.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // This stub marks the root of any object passed in, unlike Unity, which keeps only
                // root objects (or components on a root object) across loads and only warns for a
                // child object.
                go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
        }

        /// <summary>The first component of type T on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in PlayerLoop.AllActiveObjects())
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is T t && IsAlive(c))
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        /// <summary>inScene false: an asset (a loaded prefab) or a tree under construction.</summary>
        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            m_InScene = inScene;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                PlayerLoop.AddRoot(this);
            }
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        /// <summary>
        /// Any tag is accepted here, and null becomes "Untagged"; Unity throws a UnityException
        /// when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }

        /// <summary>
        /// Any int is stored in this stub, unlike Unity, which accepts only layers 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return p == null ? m_InScene : p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (now && !was)
            {
                PlayerLoop.Activate(this);
            }
            else if (was && !now)
            {
                PlayerLoop.Deactivate(this);
            }
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentInternal(componentType);
            if (c is Behaviour && activeInHierarchy)
            {
                PlayerLoop.AwakeAndEnable(c as Behaviour);
            }
            return c;
        }

        /// <summary>Adds a component (and those it requires) without running any message.</summary>
        internal Component AddComponentInternal(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (type == typeof(RectTransform))
            {
                return ToRectTransform();
            }
            if (type == typeof(Transform))
            {
                return m_Transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponentInternal(t);
                    }
                }
            }
            Component c;
            Component.s_Constructing = this;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Component.s_Constructing = null;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        /// <summary>Replaces the plain Transform by a RectTransform, keeping place and children.</summary>
        internal RectTransform ToRectTransform()
        {
            if (m_Transform is RectTransform rt)
            {
                return rt;
            }
            Transform old = m_Transform;
            rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The object the search starts at is always searched; inactive children only when asked.</summary>
        private void CollectComponents<T>(List<T> list, bool includeInactive, bool self = true)
        {
            if (!self && !includeInactive && !activeInHierarchy && m_InScene)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectComponents(list, includeInactive, false);
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectComponents(list, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (go.activeInHierarchy || !go.m_InScene)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Active objects only. A name with '/' is a path ("/Root/Child" from a root object,
        /// "A/B" from any object named A); a plain name matches any object of the scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in PlayerLoop.AllActiveObjects())
            {
                if (go.name == parts[0] && (!fromRoot || go.m_Transform.m_Parent == null))
                {
                    GameObject found = FindPath(go, parts, 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static GameObject FindPath(GameObject from, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return from;
            }
            foreach (Transform child in from.m_Transform.m_Children)
            {
                if (child.name == parts[index] && child.m_GameObject.activeInHierarchy)
                {
                    GameObject found = FindPath(child.m_GameObject, parts, index + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.AllActiveObjects())
            {
                if (go.m_Tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Constructing;
        [NonSerialized] internal GameObject m_GameObject;
        /// <summary>Members set by the prefab loader: copied by Instantiate whatever their visibility.</summary>
        [NonSerialized] internal HashSet<string> m_PrefabMembers;

        public Component()
        {
            m_GameObject = s_Constructing;
        }

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnableCalled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    PlayerLoop.AwakeAndEnable(this);
                }
                else if (m_EnableCalled)
                {
                    m_EnableCalled = false;
                    PlayerLoop.Send(this, Message.OnDisable);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [NonSerialized] internal Vector3 m_LocalPosition;
        [NonSerialized] internal Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public int GetSiblingIndex() => m_Parent == null ? PlayerLoop.RootIndex(m_GameObject) : m_Parent.m_Children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = m_Parent?.m_Children;
            if (list == null)
            {
                PlayerLoop.SetRootIndex(m_GameObject, index);
                return;
            }
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>A child by name, or by a path of names "A/B/C" (inactive children too).</summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent || m_Destroyed)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform can't be a child of itself.");
                    return;
                }
            }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                PlayerLoop.RemoveRoot(go);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                SetInScene(go, p.m_GameObject.m_InScene);
            }
            else
            {
                if (go.m_InScene)
                {
                    PlayerLoop.AddRoot(go);
                }
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (now && !was)
            {
                PlayerLoop.Activate(go);
            }
            else if (was && !now)
            {
                PlayerLoop.Deactivate(go);
            }
        }

        private static void SetInScene(GameObject go, bool inScene)
        {
            go.m_InScene = inScene;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetInScene(child.m_GameObject, inScene);
            }
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position { get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }

        public Quaternion rotation { get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        internal Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
    }

    /// <summary>
    /// The UI transform. localPosition is the stored truth; anchoredPosition is derived from it
    /// and the parent's rect as Unity defines it.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        public Rect rect
        {
            get
            {
                Rect pr = m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);
                float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        private Vector2 AnchorReference()
        {
            if (!(m_Parent is RectTransform p))
            {
                return Vector2.zero;
            }
            Rect pr = p.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                m_LocalPosition = new Vector3(value.x + r.x, value.y + r.y, m_LocalPosition.z);
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
