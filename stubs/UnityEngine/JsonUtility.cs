// Stand-in for Unity's engine (UnityEngine): JsonUtility, by Unity's rules, handed on to Newtonsoft.Json. Public
// fields and [SerializeField] private ones of [Serializable] types; arrays and List<T>; enums as numbers; no
// properties, no dictionaries; null class fields, arrays and strings written as default objects, [] and "", so
// they read back as default objects; types without a parameterless constructor still work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class UnityRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => Engine.IsSerializedFieldForJson(f) && IsSerializableType(f.FieldType)));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                var ft = ((FieldInfo)member).FieldType;
                if (ft == typeof(string)) p.ValueProvider = new DefaultWhenNull(p.ValueProvider, () => "");
                else if (ft.IsArray) p.ValueProvider = new DefaultWhenNull(p.ValueProvider, () => Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) p.ValueProvider = new DefaultWhenNull(p.ValueProvider, () => Activator.CreateInstance(ft));
                else if (Engine.IsSerializableClass(ft)) p.ValueProvider = new DefaultWhenNull(p.ValueProvider, () => Engine.NewInstance(ft));
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                else
                    c.DefaultCreator = () => Engine.NewInstance(objectType);
                c.DefaultCreatorNonPublic = false;
                c.OverrideCreator = null;
                return c;
            }
        }

        sealed class DefaultWhenNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Func<object> makeDefault;

            public DefaultWhenNull(IValueProvider inner, Func<object> makeDefault)
            {
                this.inner = inner;
                this.makeDefault = makeDefault;
            }

            public object GetValue(object target) { return inner.GetValue(target) ?? makeDefault(); }

            public void SetValue(object target, object value) { inner.SetValue(target, value); }
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            // Fields of UnityEngine.Object types are left out of the JSON entirely in this stub,
            // where Unity's JsonUtility writes such a reference as an instance ID.
            if (typeof(Object).IsAssignableFrom(t)) return false;
            // The element check recurses, so jagged arrays such as int[][] and, on the next line,
            // lists of lists or of arrays count as serializable and are written and read here.
            // Unity's serializer skips such nested container fields.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.IsDefined(typeof(SerializableAttribute), false);
            return Engine.IsSerializableClass(t);
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            FloatFormatHandling = FloatFormatHandling.DefaultValue,
            Culture = System.Globalization.CultureInfo.InvariantCulture,
            MaxDepth = 64,
        };

        static readonly JsonSerializerSettings prettySettings = new JsonSerializerSettings
        {
            ContractResolver = settings.ContractResolver,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Formatting = Formatting.Indented,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? prettySettings : settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type.IsPrimitive || type == typeof(string) || type.IsArray) throw new ArgumentException("JSON must represent an object type.");
            var target = type.IsValueType ? Activator.CreateInstance(type) : Engine.NewInstance(type);
            try { JsonConvert.PopulateObject(json, target, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            try { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        internal static bool IsSerializedFieldForJson(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }
    }
}
