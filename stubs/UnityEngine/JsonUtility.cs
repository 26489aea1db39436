// Stand-in for UnityEngine.JsonUtility (Unity engine): the public and [SerializeField] fields of serializable classes, not
// [NonSerialized] ones; objects are made without calling their constructors; enums are numbers; parsing and writing are
// handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(IsSerialized);
        }

        public static string ToJson(object obj)
        {
            return ToNode(obj).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromElement(JsonDocument.Parse(json).RootElement, typeof(T));
        }

        static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    return JsonValue.Create(s);
                case Enum e:
                    return JsonValue.Create(Convert.ToInt64(e));
                case bool b:
                    return JsonValue.Create(b);
                case IConvertible c when value.GetType().IsPrimitive:
                    return JsonValue.Create(c.ToDouble(null));
                case IEnumerable list:
                    return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
                default:
                    var obj = new JsonObject();
                    foreach (FieldInfo f in Fields(value.GetType())) obj[f.Name] = ToNode(f.GetValue(value));
                    return obj;
            }
        }

        static object FromElement(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                var array = Array.CreateInstance(element, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) array.SetValue(FromElement(item, element), i++);
                return array;
            }
            object result = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in Fields(type))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(result, FromElement(v, f.FieldType));
            }
            return result;
        }
    }
}
