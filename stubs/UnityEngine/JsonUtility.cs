// Stand-in for Unity's engine (not Unity): JsonUtility over the serialized fields (enums as numbers, engine objects left out).
using System;
using System.Collections;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// ToJson walks an object's fields from Engine.Fields recursively into a JsonNode tree, and
    /// FromJson rebuilds objects by the same rules and then runs Engine.Defaults. Nesting past ten
    /// levels writes an empty object or reads null. Fields that hold engine objects or delegates
    /// are skipped in both directions, unlike Unity, which writes an object reference as an
    /// instance ID.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string ToJson(object obj) => obj is null ? "" : ToNode(obj, obj.GetType(), 0).ToJsonString(options);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            object o = FromNode(JsonNode.Parse(json), typeof(T), 0);
            if (o != null) Engine.Defaults(o, 0);
            return (T)o;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
        static bool Skipped(Type t) =>
            typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || Element(t) is Type e && Skipped(e);

        static JsonNode ToNode(object v, Type t, int depth)
        {
            if (v is null) v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Engine.New(t);
            if (v is string || v is bool || v.GetType().IsPrimitive) return JsonSerializer.SerializeToNode(v, v.GetType());
            if (v is Enum) return JsonValue.Create(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (v is IList list)
            {
                var a = new JsonArray();
                foreach (var x in list) a.Add(ToNode(x, Element(t), depth + 1));
                return a;
            }
            var o = new JsonObject();
            if (depth < 10)
                foreach (var f in Engine.Fields(v.GetType()))
                    if (!Skipped(f.FieldType)) o[f.Name] = ToNode(f.GetValue(v), f.FieldType, depth + 1);
            return o;
        }

        static object FromNode(JsonNode n, Type t, int depth)
        {
            if (n is null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n is JsonValue s && s.GetValueKind() == JsonValueKind.String ? s.GetValue<string>() : n.ToJsonString();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (long)n.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (n is JsonArray a)
            {
                Type e = Element(t);
                IList list = t.IsArray ? Array.CreateInstance(e, a.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < a.Count; i++)
                    if (t.IsArray) list[i] = FromNode(a[i], e, depth + 1); else list.Add(FromNode(a[i], e, depth + 1));
                return list;
            }
            if (!(n is JsonObject o) || depth > 10) return null;
            object v = Engine.New(t);
            foreach (var f in Engine.Fields(t))
                if (!Skipped(f.FieldType) && o.TryGetPropertyValue(f.Name, out var c)) f.SetValue(v, FromNode(c, f.FieldType, depth + 1));
            return v;
        }
    }
}
