// Stand-in for the LitJson library the SDK links (JsonData, JsonMapper), with only the members the SDK calls.
// Tokenizing is done by System.Text.Json. Members map by their [JsonProperty] name (subclasses too) and
// SuppressWhenNull drops null members; a [TypeConverter] on a member converts its value to and from text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    /// <summary>A JSON value: object, array, string, int, long, double or boolean (JSON null is a null reference).</summary>
    public class JsonData : IEnumerable
    {
        internal readonly object value_;

        internal JsonData(object value) { value_ = value; }

        private Dictionary<string, JsonData> obj { get { return value_ as Dictionary<string, JsonData> ?? throw new InvalidOperationException("Instance of JsonData is not a dictionary"); } }

        /// <summary>
        /// Getter only; real LitJson's indexer also sets a member and adds it when it is absent.
        /// </summary>
        public JsonData this[string name] { get { return obj[name]; } }
        public bool Contains(string name) { return obj.ContainsKey(name); }

        public bool IsObject { get { return value_ is Dictionary<string, JsonData>; } }
        public bool IsArray { get { return value_ is List<JsonData>; } }
        public bool IsString { get { return value_ is string; } }
        public bool IsInt { get { return value_ is int; } }
        public bool IsDouble { get { return value_ is double; } }
        public bool IsBoolean { get { return value_ is bool; } }

        /// <summary>
        /// Only strings convert implicitly here; real LitJson also converts int, long, double and
        /// bool to JsonData.
        /// </summary>
        public static implicit operator JsonData(string value) { return new JsonData(value); }
        public static explicit operator string(JsonData data) { return data == null ? null : data.value_ as string ?? throw new InvalidCastException("Instance of JsonData doesn't hold a string"); }
        /// <summary>
        /// Convert.ToInt32 takes any number or numeric string, so a held 2.7 gives 3 and "5" gives
        /// 5, where real LitJson throws InvalidCastException on a JsonData that holds a double or a
        /// string.
        /// </summary>
        public static explicit operator int(JsonData data) { return Convert.ToInt32(data.value_, CultureInfo.InvariantCulture); }
        /// <summary>
        /// A held int 2 gives 2.0 here; real LitJson throws InvalidCastException unless the
        /// JsonData holds a double.
        /// </summary>
        public static explicit operator double(JsonData data) { return Convert.ToDouble(data.value_, CultureInfo.InvariantCulture); }
        public static explicit operator bool(JsonData data) { return (bool)data.value_; }

        public IEnumerator GetEnumerator() { return IsObject ? obj.Values.GetEnumerator() : ((IEnumerable)value_).GetEnumerator(); }

        public string ToJson() { return JsonMapper.ToJson(this); }
        /// <summary>
        /// Numbers, booleans, arrays and objects give their JSON text here; real LitJson gives
        /// "JsonData array" or "JsonData object" for containers and .NET text such as "True" for
        /// booleans.
        /// </summary>
        public override string ToString() { return value_ as string ?? ToJson(); }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return data(doc.RootElement);
        }

        public static T ToObject<T>(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return (T)read(doc.RootElement, typeof(T));
        }

        public static string ToJson(object obj)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                write(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static JsonData data(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return new JsonData(e.EnumerateObject().ToDictionary(p => p.Name, p => data(p.Value)));
                case JsonValueKind.Array: return new JsonData(e.EnumerateArray().Select(data).ToList());
                case JsonValueKind.String: return new JsonData(e.GetString());
                case JsonValueKind.Number: return new JsonData(e.TryGetInt32(out var i) ? i : e.TryGetInt64(out var l) ? l : (object)e.GetDouble());
                case JsonValueKind.True: return new JsonData(true);
                case JsonValueKind.False: return new JsonData(false);
                default: return null;
            }
        }

        /// <summary>Members that map: public fields and properties, each under its [JsonProperty] name or its own.</summary>
        private static IEnumerable<(MemberInfo member, Type type, string name, JsonPropertyAttribute attr)> members(Type t)
        {
            foreach (var m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                var p = m as PropertyInfo;
                var f = m as FieldInfo;
                if ((p == null || p.GetIndexParameters().Length > 0 || !p.CanRead || !p.CanWrite) && f == null) continue;
                var attr = m.GetCustomAttribute<JsonPropertyAttribute>(true);
                yield return (m, p != null ? p.PropertyType : f.FieldType, attr != null ? attr.Name : m.Name, attr);
            }
        }

        private static TypeConverter converter(MemberInfo m)
        {
            var attr = m.GetCustomAttribute<TypeConverterAttribute>(true);
            return attr == null ? null : (TypeConverter)Activator.CreateInstance(Type.GetType(attr.ConverterTypeName, true), true);
        }

        private static object read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(JsonData) || t == typeof(object)) return data(e);
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (u == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (u.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(u, e.GetString(), true) : Enum.ToObject(u, e.GetInt64());
            if (u == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
            if (u.IsPrimitive) return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : (object)e.GetDouble(), u, CultureInfo.InvariantCulture);
            if (u == typeof(DateTime)) return DateTime.Parse(e.GetString(), CultureInfo.InvariantCulture);
            var item = u.IsArray ? u.GetElementType() : u.IsGenericType && typeof(IEnumerable).IsAssignableFrom(u) ? u.GetGenericArguments()[0] : null;
            if (item != null)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (var x in e.EnumerateArray()) list.Add(read(x, item));
                if (!u.IsArray) return list;
                var array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            var o = Activator.CreateInstance(u, true);
            var map = members(u).ToDictionary(m => m.name);
            foreach (var p in e.EnumerateObject())
            {
                if (!map.TryGetValue(p.Name, out var m)) continue;
                var conv = converter(m.member);
                var v = conv != null && p.Value.ValueKind == JsonValueKind.String ? conv.ConvertFrom(p.Value.GetString()) : read(p.Value, m.type);
                if (m.member is PropertyInfo pi) pi.SetValue(o, v);
                else ((FieldInfo)m.member).SetValue(o, v);
            }
            return o;
        }

        private static void write(Utf8JsonWriter w, object o)
        {
            switch (o)
            {
                case null: w.WriteNullValue(); return;
                case JsonData d: write(w, d.value_); return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum en: w.WriteNumberValue(Convert.ToInt64(en)); return;
                case double _:
                case float _:
                case decimal _: w.WriteNumberValue(Convert.ToDouble(o, CultureInfo.InvariantCulture)); return;
                case IConvertible c when o.GetType().IsPrimitive: w.WriteNumberValue(Convert.ToInt64(c, CultureInfo.InvariantCulture)); return;
                case DateTime dt: w.WriteStringValue(dt.ToString("s", CultureInfo.InvariantCulture)); return;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        w.WritePropertyName(entry.Key.ToString());
                        write(w, entry.Value);
                    }
                    w.WriteEndObject();
                    return;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (var x in list) write(w, x);
                    w.WriteEndArray();
                    return;
            }
            w.WriteStartObject();
            foreach (var m in members(o.GetType()))
            {
                var v = m.member is PropertyInfo pi ? pi.GetValue(o) : ((FieldInfo)m.member).GetValue(o);
                if (v == null && m.attr != null && m.attr.SuppressWhenNull) continue;
                var conv = v == null ? null : converter(m.member);
                w.WritePropertyName(m.name);
                write(w, conv != null ? conv.ConvertTo(null, CultureInfo.InvariantCulture, v, typeof(string)) : v);
            }
            w.WriteEndObject();
        }
    }
}
