// Part of the stand-in for the Unity engine: JsonUtility, handed on to Newtonsoft.Json with
// Unity's serialization rules (public fields and [SerializeField] fields of serializable types,
// no properties, no readonly or [NonSerialized] fields, missing keys keep the field's value, and
// a field of a serializable class is never left null).
// The same rules decide which fields Object.Instantiate copies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializer s_Reader = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(false),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            // A value of the wrong type leaves the field as it was, as in Unity.
            Error = (sender, args) => args.ErrorContext.Handled = true,
            Converters = { new UnityObjectConverter() }
        });

        private static readonly JsonSerializer s_Writer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(true),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new UnityObjectConverter() }
        });

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>Null for empty text; ArgumentException for text that is not a JSON object.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            JToken token;
            try
            {
                token = JToken.Parse(json);
            }
            catch (JsonReaderException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (!(token is JObject))
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return token.ToObject(type, s_Reader);
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type t = obj.GetType();
            if (t.IsPrimitive || obj is string || obj is System.Collections.IEnumerable)
            {
                return "{}";
            }
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                s_Writer.Serialize(writer, obj);
            }
            return sw.ToString();
        }
    }

    /// <summary>Unity's rules on which fields are serialized.</summary>
    internal static class Serialization
    {
        internal static bool IsSerializedField(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral
                && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(f.FieldType, true);
        }

        /// <summary>
        /// Primitives, strings, enums, Unity objects and value types, classes and structs that can
        /// be made, and one level of T[] / List&lt;T&gt; of those. (Unlike Unity, a class need not be
        /// marked [Serializable].)
        /// </summary>
        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsValueType)
            {
                return !t.IsGenericType && t != typeof(decimal) && t != typeof(IntPtr);
            }
            if (t == typeof(object) || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
            {
                return false;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
            {
                return false;
            }
            return true;
        }

        /// <summary>Instance fields, base class first (Unity's order); a hidden field gives way to the derived one.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    list.RemoveAll(old => old.Name == f.Name);
                    list.Add(f);
                }
            }
            return list;
        }

        /// <summary>
        /// Unity's serializer holds no null for a field of a serializable class: a field that the
        /// JSON left out gets a new object (to Unity's depth limit of 7).
        /// </summary>
        internal static void FillNullObjects(object o, int depth)
        {
            if (depth >= 7)
            {
                return;
            }
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (IsSerializedField(f) && t.IsClass && t != typeof(string) && !t.IsArray && !t.IsGenericType
                    && !typeof(Object).IsAssignableFrom(t) && f.GetValue(o) == null)
                {
                    object created = Create(t);
                    FillNullObjects(created, depth + 1);
                    f.SetValue(o, created);
                }
            }
        }

        /// <summary>A new object of the type, by its parameterless constructor when it has one.</summary>
        internal static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }

    internal sealed class UnityContractResolver : DefaultContractResolver
    {
        private readonly bool m_Writing;

        public UnityContractResolver(bool writing)
        {
            m_Writing = writing;
        }

        protected override JsonContract CreateContract(Type objectType)
        {
            bool plain = !objectType.IsPrimitive && objectType != typeof(string) && !objectType.IsEnum && !objectType.IsArray
                && Nullable.GetUnderlyingType(objectType) == null
                && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>))
                && !typeof(Object).IsAssignableFrom(objectType) && objectType != typeof(object)
                && !(objectType.Namespace ?? "").StartsWith("System");
            if (!plain)
            {
                return base.CreateContract(objectType);
            }
            JsonObjectContract contract = CreateObjectContract(objectType);
            if (!m_Writing)
            {
                contract.OnDeserializedCallbacks.Add((o, context) => Serialization.FillNullObjects(o, 0));
            }
            return contract;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            foreach (FieldInfo f in Serialization.Fields(objectType))
            {
                if (Serialization.IsSerializedField(f))
                {
                    members.Add(f);
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.Readable = true;
            p.Writable = true;
            Type t = p.PropertyType;
            if (m_Writing && (t == typeof(string) || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
            {
                p.ValueProvider = new EmptyForNull(p.ValueProvider, t);
            }
            return p;
        }

        /// <summary>Unity writes "" for a null string and [] for a null array or list.</summary>
        private sealed class EmptyForNull : IValueProvider
        {
            private readonly IValueProvider m_Inner;
            private readonly Type m_Type;

            public EmptyForNull(IValueProvider inner, Type type)
            {
                m_Inner = inner;
                m_Type = type;
            }

            public object GetValue(object target)
            {
                object v = m_Inner.GetValue(target);
                if (v != null)
                {
                    return v;
                }
                if (m_Type == typeof(string))
                {
                    return "";
                }
                return m_Type.IsArray ? Array.CreateInstance(m_Type.GetElementType(), 0) : Activator.CreateInstance(m_Type);
            }

            public void SetValue(object target, object value) => m_Inner.SetValue(target, value);
        }
    }

    /// <summary>A Unity object inside JSON is written as its instance id and not read back.</summary>
    internal sealed class UnityObjectConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("instanceID");
            writer.WriteValue(value == null ? 0 : RuntimeHelpers.GetHashCode(value));
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken.Load(reader);
            return existingValue;
        }
    }
}
