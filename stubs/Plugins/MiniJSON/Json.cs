// Stand-in for the MiniJSON plugin: JSON text to and from the plain tree the game reads
// (Dictionary<string,object>, List<object>, long, double, bool, string, null). Parsing is handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Returns the tree of the JSON text, or null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                {
                    return toTree(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object toTree(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) map[p.Name] = toTree(p.Value);
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var i in e.EnumerateArray()) list.Add(toTree(i));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    // A number becomes a double here when it has '.', 'e' or 'E' or lies outside
                    // the long range; real MiniJSON tests only for '.', so "1e5" gives 0 there.
                    return e.TryGetInt64(out var l) && e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>Writes maps, lists, strings, numbers, booleans and null as JSON text.</summary>
        public static string Serialize(object obj)
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    write(w, obj);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static void write(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case char c: w.WriteStringValue(c.ToString()); break;
                case float f: w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture)); break;
                case double d: w.WriteRawValue(d.ToString("R", CultureInfo.InvariantCulture)); break;
                case decimal m: w.WriteNumberValue(m); break;
                case Enum en: w.WriteNumberValue(Convert.ToInt64(en)); break;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                    w.WriteNumberValue(Convert.ToInt64(v)); break;
                case ulong u: w.WriteNumberValue(u); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry kv in dict)
                    {
                        w.WritePropertyName(kv.Key.ToString());
                        write(w, kv.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (var i in list) write(w, i);
                    w.WriteEndArray();
                    break;
                default: w.WriteStringValue(v.ToString()); break;
            }
        }
    }
}
