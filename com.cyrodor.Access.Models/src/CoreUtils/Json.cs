/*
 * Gives Newtonsoft's JObject and JArray the lookup rules of org.json, under the many method names
 * the models use, so this one class decides how every model reads and writes JSON. Most names are
 * one-line aliases: the string getters all end in OptString, the raw getters in Opt with a
 * default, the booleans in the bool Opt, and the containers in OptJSONArray or OptJSONObject. A
 * missing key gives a default rather than an exception.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access
{
    /// <summary>
    /// org.json meanings on the models' JSON object and array, under every name the models call.
    /// </summary>
    public static class JsonExtensions
    {
        // has
        public static bool Has(this JObject o, string key) => o.ContainsKey(key);

        // optString: the value's text, "" when missing or null
        public static string OptString(this JObject o, string key)
        {
            var t = o[key];
            // Example: {"a": 5} gives "5", both {"a": null} and a missing "a" give "", and a
            // nested object gives its JSON text.
            return t == null || t.Type == JTokenType.Null ? string.Empty : t.ToString();
        }
        public static string GetString(this JObject o, string key) => o.OptString(key);
        public static string Get(this JObject o, string key) => o.OptString(key);
        public static string Opt(this JObject o, string key) => o.OptString(key);
        public static string Parse(this JObject o, string key) => o.OptString(key);
        public static string getString(this JObject o, string key) => o.OptString(key);
        public static string SafeGetString(this JObject o, string key) => o.OptString(key);
        public static string GetStringValue(this JObject o, string key) => o.OptString(key);
        public static string ValueOf(this JObject o, string key) => o.OptString(key);
        public static string ParseOrDefault(this JObject o, string key) => o.OptString(key);

        // opt: the raw value (bool, number, string, nested object or array), def when missing
        public static object Opt(this JObject o, string key, object def)
        {
            var t = o[key];
            // A JValue is unwrapped to its plain value, so a key holding JSON null yields null
            // rather than def; OptLong and the bool Opt then treat that null like a missing key.
            return t == null ? def : t is JValue v ? v.Value : t;
        }
        public static object Parse(this JObject o, string key, object def) => o.Opt(key, def);
        public static object GetValue(this JObject o, string key, object def) => o.Opt(key, def);

        // optLong
        public static long OptLong(this JObject o, string key, long def)
        {
            var v = o.Opt(key, null);
            if (v == null) return def;
            // Example: 12 or "12" give 12, and 3.7 rounds to 4; "x", or a number beyond the range
            // of long, is caught and gives def.
            try { return Convert.ToInt64(v, CultureInfo.InvariantCulture); }
            catch (Exception) { return def; }
        }

        // optBoolean: JSON booleans and "T"/"F" or "true"/"false" text
        public static bool Opt(this JObject o, string key, bool def)
        {
            var v = o.Opt(key, null);
            // Values that are not bools, numbers included, are judged by their text through
            // TextTests.IsTrue.
            return v == null ? def : v is bool x ? x : TextTests.IsTrue(v.ToString());
        }
        public static bool GetBoolean(this JObject o, string key, bool def) => o.Opt(key, def);
        public static bool GetBool(this JObject o, string key, bool def) => o.Opt(key, def);
        public static bool GetValue(this JObject o, string key, bool def) => o.Opt(key, def);
        public static bool Parse(this JObject o, string key, bool def) => o.Opt(key, def);
        public static bool SafeGetBoolean(this JObject o, string key, bool def) => o.Opt(key, def);
        public static T ParseOrDefault<T>(this JObject o, string key)
        {
            var t = o[key];
            if (t == null || t.Type == JTokenType.Null) return default(T);
            // A missing or null value gives default(T). A bool goes through the text-aware Opt,
            // while other types use ToObject, whose conversion errors are not caught here.
            return typeof(T) == typeof(bool) ? (T)(object)o.Opt(key, false) : t.ToObject<T>();
        }

        // optJSONArray / optJSONObject
        public static JArray OptJSONArray(this JObject o, string key, JArray def) => o[key] as JArray ?? def;
        /// <summary>
        /// A value of another type, such as a string where an array was expected, also gives def;
        /// GetJSONArray passes null as def.
        /// </summary>
        public static JArray GetJSONArray(this JObject o, string key) => o.OptJSONArray(key, null);
        public static JObject OptJSONObject(this JObject o, string key, JObject def) => o[key] as JObject ?? def;
        public static JObject GetObject(this JObject o, string key, JObject def) => o.OptJSONObject(key, def);
        public static JObject GetJSONObject(this JObject o, string key) => o.OptJSONObject(key, null);
        public static T GetValue<T>(this JObject o, string key, T def) where T : JContainer => o[key] as T ?? def;

        // put
        public static JObject Put(this JObject o, string key, object value)
        {
            // A JToken is stored as it is, null becomes JSON null so the key stays present, and
            // anything else is wrapped in a new JValue; returning o lets calls to Put chain.
            o[key] = value as JToken ?? (value == null ? JValue.CreateNull() : new JValue(value));
            return o;
        }
        public static JObject put(this JObject o, string key, object value) => o.Put(key, value);
        public static JObject AddProp(this JObject o, string key, object value) => o.Put(key, value);

        // array: length, opt(i), optJSONObject(i), optString(i), put
        public static int Length(this JArray a) => a.Count;
        public static int Count(this JArray a) => a.Count;
        /// <summary>
        /// An index outside 0 to Count - 1 throws rather than returning null.
        /// </summary>
        public static object Opt(this JArray a, int i) => a[i] is JValue v ? v.Value : a[i];
        public static JObject OptJSONObject(this JArray a, int i) => a[i] as JObject;
        public static JObject Get(this JArray a, int i) => a.OptJSONObject(i);
        public static JObject GetJSONObject(this JArray a, int i) => a.OptJSONObject(i);
        /// <summary>
        /// A JSON null element gives null here, unlike OptString on an object, which gives "".
        /// </summary>
        public static string GetString(this JArray a, int i) => a.Opt(i)?.ToString();
        public static JArray Put(this JArray a, object value)
        {
            // Appends at the end, wrapping values the same way as the object Put does.
            a.Add(value as JToken ?? (value == null ? JValue.CreateNull() : new JValue(value)));
            return a;
        }
    }
}
