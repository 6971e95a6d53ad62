/*
 * Maps subclasses to and from JSON objects through per-type tables built once, either from
 * DataMember names or from overridden fieldMap and tagMap. The first instance of each concrete
 * type fills shared static maps whose keys are the type's full name plus a tag or server key.
 * Parse walks the TAG_ALL key list to set properties from a JObject. toJson walks the list for a
 * given tag to build one, converting by property type and recursing into nested Base values.
 * Subclasses take over single keys through the parseCustom, parseList, parseRef, toJsonCustom,
 * toJsonArray and toJsonRef hooks, while equality and hashing look only at mapped properties.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Utilities.Collections;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Nested Base properties are created with Activator.CreateInstance during Parse, so subclasses
    /// used that way need a public parameterless constructor.
    /// </summary>
    public abstract class Base : Model
    {

        /// <summary>
        /// Names of the key lists kept in TagMap: Parse always reads TAG_ALL, ToPut uses TAG_PUT
        /// and ToPost uses TAG_POST.
        /// </summary>
        public const string TAG_ALL = "ALL_PROPERTIES";
        public const string TAG_PUT = "PUT_REQUEST_DATA";
        public const string TAG_POST = "POST_REQUEST_DATA";

        /// <summary>
        /// A fieldMap value equal to this marks a server key with no backing property; such keys
        /// must be handled by parseCustom and toJsonCustom.
        /// </summary>
        protected const string CUSTOM_FIELD_API = "CUSTOM_FIELD_API";

        private static readonly object Locker = new object();

        /// <summary>
        /// Full type names whose tables are complete; filled only at the end of the locked block in
        /// the constructor.
        /// </summary>
        private static IDictionary<string, bool> InitedMap = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Tag lists keyed as "&lt;type full name&gt;.&lt;tag&gt;", for example
        /// "Ns.Order.ALL_PROPERTIES", so subclasses sharing a tag name never collide.
        /// </summary>
        private static IDictionary<string, string[]> TagMap = new ConcurrentDictionary<string, string[]>();
        /// <summary>
        /// Property for each server key, keyed as "&lt;type full name&gt;.&lt;server key&gt;";
        /// custom keys have no entry here.
        /// </summary>
        private static IDictionary<string, PropertyInfo> ServerMap = new ConcurrentDictionary<string, PropertyInfo>();
        /// <summary>
        /// Per type, the set of properties reached through fieldMap; SkipProp uses it to limit
        /// Equals and GetHashCode to mapped properties.
        /// </summary>
        private static IDictionary<string, HashSet<PropertyInfo>> ServerClientTags = new ConcurrentDictionary<string, HashSet<PropertyInfo>>();

        protected Base()
        {
            var className = GetType().FullName;

            // Fast path without the lock once the type's tables are marked complete.
            if (InitedMap.ContainsKey(className)) return;

            lock (Locker)
            {
                // Checked again under the lock because another thread may have finished the tables
                // while this one waited.
                if (InitedMap.ContainsKey(className)) return;

                // Starts a fresh set each attempt; if a later step throws, the type stays unmarked
                // and the next instance rebuilds from scratch.
                ServerClientTags[className] = new HashSet<PropertyInfo>();

                // Virtual call from the base constructor, so an override runs before any subclass
                // constructor body and must not depend on state set there.
                var tag = tagMap();
                if (tag != null)
                {
                    foreach (var t in tag)
                    {
                        TagMap[appendType(t.Key)] = t.Value;
                    }
                }

                var map = fieldMap();
                if (map != null)
                {
                    foreach (var m in map)
                    {
                        // Custom keys stay in the tag lists but get no ServerMap entry.
                        if (string.Equals(m.Value, CUSTOM_FIELD_API)) continue;

                        var property = GetType().GetRuntimeProperty(m.Value);
                        if (property == null)
                        {
                            // A fieldMap value naming no property aborts construction and leaves
                            // the type unmarked.
                            throw new Exception("Cannot get PropertyInfo for [" + m.Value + "]");
                        }

                        var serverKey = appendType(m.Key);
                        ServerMap[serverKey] = property;
                        ServerClientTags[className].Add(property);
                    }
                }
                // Marked only once the maps are full, so no thread reads them half filled.
                InitedMap[className] = true;
            }
        }

        /// <summary>
        /// Builds the static map key, for example Ns.Order with "id" gives "Ns.Order.id".
        /// </summary>
        private string appendType(string key)
        {
            return GetType().FullName + "." + key;
        }

        /// <summary>
        /// Return a dictionary of tag, which value are the clientProperty array
        /// </summary>
        protected virtual IDictionary<string, string[]> tagMap()
        {
            // By default all three tags share every server key, so PUT and POST send the same
            // fields as ALL; fieldMap is evaluated again here.
            var tagMap = new Dictionary<string, string[]>();

            var map = fieldMap();
            if (map != null && map.Count > 0)
            {
                tagMap[TAG_ALL] = map.Keys.ToArray();
                tagMap[TAG_PUT] = map.Keys.ToArray();
                tagMap[TAG_POST] = map.Keys.ToArray();
            }
            return tagMap;
        }

        protected virtual IDictionary<string, string> fieldMap()
        {
            var map = new Dictionary<string, string>();
            // Only public properties carrying DataMemberAttribute are mapped.
            var properties = GetType().GetProperties().Where(w => w.CustomAttributes.Any(a => a.AttributeType == typeof(DataMemberAttribute))).ToList();
            properties.ForEach((property) =>
            {
                // Keyed by the DataMember name, so two properties with the same Name leave only
                // the later one.
                map[doGetDataMemberName(property)] = property.Name;
            });
            return map;
        }

        private string doGetDataMemberName(PropertyInfo property)
        {
            // Takes the Name named argument of the first DataMember attribute on the property.
            var name = property.CustomAttributes.First(f => f.AttributeType == typeof(DataMemberAttribute)).NamedArguments.FirstOrDefault(f => f.MemberName == "Name");
            return name.TypedValue.Value.ToString();
        }

        /// <summary>
        /// Looks up the public property by C# name and returns its DataMember Name.
        /// </summary>
        protected string GetPropertyAPIName(string propertyName)
        {
            return doGetDataMemberName(GetType().GetProperty(propertyName));
        }

        public void Parse(JObject jObj)
        {

            // A type with no TAG_ALL entry leaves keys empty, so nothing is set.
            var map = appendType(TAG_ALL);

            string[] keys = { };
            if (TagMap.ContainsKey(map))
            {
                keys = TagMap[map];
            }
            if (keys == null) return;

            for (var i = 0; i < keys.Length; i++)
            {
                var key = keys[i];
                try
                {
                    // Keys absent from the JSON leave their properties untouched.
                    if (!jObj.Has(key)) continue;

                    // The custom hook runs before the type switch and wins when it returns true.
                    if (parseCustom(key, jObj)) continue;

                    var serverKey = appendType(key);
                    // Keys with no property, such as custom ones the hook declined, are skipped
                    // silently here, unlike in toJson.
                    if (!ServerMap.ContainsKey(serverKey)) continue;

                    var property = ServerMap[serverKey];
                    if (property == null) continue;

                    var type = property.PropertyType;
                    var typeInfo = type.GetTypeInfo();

                    if (type.Equals(typeof(string)))
                    {
                        property.SetValue(this, jObj.OptString(key));
                    }
                    else if (typeInfo.IsEnum)
                    {
                        var c = jObj.OptString(key);
                        if (TextTests.IsEmpty(c)) continue;
                        // Server values starting with a digit get a leading underscore to match
                        // the enum member, so "3D" parses as _3D; toJson strips it again.
                        if (TextTests.IsNumeric(c[0].ToString()))
                        {
                            c = "_" + c;
                        }
                        property.SetValue(this, Enum.Parse(type, c));
                    }
                    else if (typeInfo.IsValueType)
                    {
                        if (type.Equals(typeof(long)))
                        {
                            property.SetValue(this, Convert.ToInt64(jObj.Opt(key, null)));
                        }
                        else if (type.Equals(typeof(int)))
                        {
                            property.SetValue(this, Convert.ToInt32(jObj.Opt(key, null)));
                        }
                        else if (type.Equals(typeof(bool)))
                        {
                            var value = jObj.Opt(key, null);
                            // Accepts a real JSON boolean, or a text value judged by
                            // TextTests.IsTrue.
                            if (value.GetType().Equals(typeof(bool)))
                            {
                                property.SetValue(this, (bool)value);
                            }
                            else
                            {
                                property.SetValue(this, TextTests.IsTrue(value.ToString()));
                            }
                        }
                        else if (type.Equals(typeof(double)))
                        {
                            property.SetValue(this, Convert.ToDouble(jObj.Opt(key, null), CultureInfo.InvariantCulture));
                        }
                        else if (type.Equals(typeof(decimal)))
                        {
                            property.SetValue(this, Convert.ToDecimal(jObj.Opt(key, null), CultureInfo.InvariantCulture));
                        }
                        else if (type.Equals(typeof(DateTime)))
                        {
                            // DateTime values arrive as milliseconds and go through ServerDate.
                            property.SetValue(this, ServerDate.FromMilliseconds(jObj.OptLong(key, 0L)));
                        }
                        else
                        {
                            throw new Exception("Unsupport parse for value type: " + type.FullName + " by Key=" + key);
                        }
                    }
                    else if (typeInfo.IsGenericType && typeInfo.ImplementedInterfaces.Any(p => p.GetTypeInfo().IsGenericType && p.GetGenericTypeDefinition() == typeof(ICollection<>)))
                    {
                        // Only non-empty arrays reach parseList, so an empty array leaves the
                        // collection as it was.
                        var data = jObj.OptJSONArray(key, null);
                        if (data != null && data.Length() > 0) parseList(key, data);
                    }
                    else if (typeInfo.IsClass)
                    {
                        // A class-typed key whose value is not returned as an object fails the
                        // whole key.
                        var d = jObj.OptJSONObject(key, null);
                        if (d == null)
                        {
                            throw new Exception("Cannot parse a reference instance for server key: " + key);
                        }

                        // parseRef can claim the object before the default nested-Base handling.
                        if (parseRef(key, d)) continue;

                        if (typeof(Base).GetTypeInfo().IsAssignableFrom(typeInfo))
                        {
                            // Creates the nested model and parses it recursively with its own
                            // type's tables.
                            var item = (Base)Activator.CreateInstance(type);
                            item.Parse(d);
                            property.SetValue(this, item);
                        }
                        else
                        {
                            throw new Exception("Unsupport parse for reference type: " + type.FullName + ". It must implement Base");
                        }
                    }
                    else
                    {
                        throw new Exception("Unsupport Parse for type: " + type.FullName);
                    }
                }
                catch (Exception x)
                {
                    // Every failure is rewrapped with its key, so a nested failure yields a
                    // message naming the outer key and then the inner one.
                    throw new Exception("cannot parse server key: " + key + " => exception is: " + x);
                }
            }
        }

        /// <summary>
        /// Return true to mark the key as handled so Parse skips its default conversion.
        /// </summary>
        protected virtual bool parseCustom(string serverKey, JObject jObj)
        {
            return false;
        }

        /// <summary>
        /// A null array gives an empty list; each element is parsed into a new T.
        /// </summary>
        protected IList<T> genericParse<T>(JArray itemArray) where T : Model, new()
        {
            var size = itemArray == null ? 0 : itemArray.Length();
            var rs = new List<T>();
            for (var i = 0; i < size; i++)
            {
                var json = itemArray.OptJSONObject(i);
                var item = new T();
                item.Parse(json);
                rs.Add(item);
            }
            return rs;
        }

        /// <summary>
        /// Each raw element goes through the converter as is, and its result is added even when
        /// null.
        /// </summary>
        protected IList<T> genericParse<T>(JArray itemArray, Func<Object, T> convert) where T : class
        {
            var size = itemArray == null ? 0 : itemArray.Length();
            var rs = new List<T>();
            for (var i = 0; i < size; i++)
            {
                var json = itemArray.Opt(i);
                var item = convert(json);
                rs.Add(item);
            }
            return rs;
        }

        /// <summary>
        /// Deep copy by Json.NET round trip, so only what Json.NET writes and reads back survives.
        /// </summary>
        public static T Clone<T>(T source)
        {
            var serialized = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject<T>(serialized);
        }

        /// <summary>
        /// Receives only arrays that exist and are non-empty.
        /// </summary>
        protected virtual void parseList(string serverKey, JArray array)
        {
            // NOOP override by ChildClass
        }

        /// <summary>
        /// Return true when the nested object was consumed here.
        /// </summary>
        protected virtual bool parseRef(string serverKey, JObject jObj)
        {
            return false;
        }

        public JObject ToPost()
        {
            return this.toPost();
        }

        protected virtual JObject toPost()
        {
            return this.toJson(Base.TAG_POST);
        }

        /// <summary>
        /// Public and virtual itself, so subclasses can override either this or the protected
        /// toPut.
        /// </summary>
        public virtual JObject ToPut()
        {
            return this.toPut();
        }

        protected virtual JObject toPut()
        {
            return this.toJson(Base.TAG_PUT);
        }

        protected JObject toJson()
        {
            return this.toJson(Base.TAG_ALL);
        }

        protected JObject toJson(string tag)
        {

            // The tag must name a list registered by tagMap; an unknown tag throws
            // ArgumentException.
            if (TextTests.IsEmpty(tag)) throw new ArgumentNullException("tag");

            string map = appendType(tag);

            if (!TagMap.ContainsKey(map))
            {
                throw new ArgumentException("Please init a mapping for [" + tag + "] tag in TagMap()");
            }

            string[] keys = TagMap[map];
            // An empty or null list yields null rather than an empty object.
            if (keys == null || keys.Length == 0) return null;

            var json = new JObject();

            for (var i = 0; i < keys.Length; i++)
            {

                var key = keys[i];
                if (TextTests.IsEmpty(key)) continue;

                // Custom keys must be written here, since without a ServerMap entry the next check
                // throws.
                if (toJsonCustom(key, json)) continue;

                var serverKey = appendType(key);

                if (!ServerMap.ContainsKey(serverKey)) throw new Exception("Please init a mapping for server key: [" + key + "]");

                var property = ServerMap[serverKey];
                if (property == null) continue;

                var type = property.PropertyType;
                var typeInfo = type.GetTypeInfo();

                if (type.Equals(typeof(string)))
                {
                    json.Put(key, property.GetValue(this));
                }
                else if (typeInfo.IsEnum)
                {
                    var name = property.GetValue(this).ToString();
                    // Reverses the underscore added by Parse, so _3D is sent as "3D".
                    if (name.StartsWith("_", StringComparison.Ordinal))
                    {
                        name = name.Substring(1, name.Length - 1);
                    }
                    json.Put(key, name);
                }
                else if (typeInfo.IsValueType)
                {
                    var value = property.GetValue(this);
                    if (value is DateTime)
                    {
                        // An unset DateTime (MinValue) is left out instead of sent as
                        // milliseconds.
                        if (value.Equals(DateTime.MinValue)) continue;
                        var time = ServerDate.ToMilliseconds((DateTime)value);
                        json.Put(key, time);
                    }
                    else if (value is bool)
                    {
                        // Booleans go out as "T" or "F" unless the property carries
                        // JsonBooleanAttribute, which writes a JSON true or false.
                        if (property.GetCustomAttribute(typeof(JsonBooleanAttribute), false) != null)
                        {
                            json.Put(key, (bool)value);
                        }
                        else
                        {
                            json.Put(key, (bool)value ? "T" : "F");
                        }
                    }
                    else if (value is double)
                    {
                        // Doubles are formatted with en-US so the decimal separator is a dot.
                        json.Put(key, ((double)value).ToString(new CultureInfo("en-US")));
                    }
                    else
                    {
                        // Other value types become their ToString text, so an int 5 is sent as the
                        // string "5".
                        json.Put(key, value.ToString());
                    }

                }
                else if (TypeTests.IsCollection(typeInfo))
                {
                    // Collections are written only through the toJsonArray hook, and empty arrays
                    // are left out.
                    var array = toJsonArray(key);
                    if (array != null && array.Length() > 0) json.Put(key, array);
                }
                else if (typeInfo.IsClass)
                {
                    // toJsonRef takes precedence over the nested-Base default.
                    var reference = toJsonRef(key);
                    if (reference != null)
                    {
                        json.Put(key, reference);
                        continue;
                    }

                    var value = property.GetValue(this);
                    if (value == null) continue;

                    var b = value as Base;
                    if (b != null)
                    {
                        // Nested models are written with the same tag, so their types must
                        // register that tag or this throws.
                        json.Put(key, b.toJson(tag));
                    }
                    else
                    {
                        throw new Exception("Unsupport ToJson for reference type: " + type.FullName + ". It must implement Base");
                    }
                }
                else
                {
                    throw new Exception("Unsupport ToJson for type: " + type.FullName);
                }

            }

            return json;

        }

        protected virtual bool toJsonCustom(string key, JObject jObj)
        {
            return false;
        }
        protected virtual JArray toJsonArray(string key)
        {
            return null;
        }
        protected virtual JObject toJsonRef(string key)
        {
            return null;
        }

        private HashSet<PropertyInfo> getAvailableServerTags()
        {

            var className = GetType().FullName;

            return ServerClientTags[className];

        }

        /// <summary>
        /// Compares only mapped properties that carry neither JsonIgnore nor IgnoreComparision.
        /// </summary>
        bool Equals(Base other)
        {

            foreach (var property in GetType().GetRuntimeProperties())
            {

                if (SkipProp(property)) continue;

                var oldValue = property.GetValue(this);
                var otherValue = property.GetValue(other);

                if (oldValue == null)
                {
                    if (otherValue == null) continue;
                    return false;
                }

                // Lists are compared as sets: [1,1,2] and [1,2,2] both reduce to {1,2}, match in
                // count, and leave nothing after RemoveAll, so they count as equal.
                if (oldValue is IList)
                {

                    if (!(otherValue is IList)) return false;

                    var list = new HashSet(oldValue as IList);

                    var newList = new HashSet(otherValue as IList);

                    if (list.Count != newList.Count) return false;

                    list.RemoveAll(newList);

                    if (list.Count > 0) return false;

                }
                else if (!oldValue.Equals(otherValue))
                {
                    return false;
                }
            }

            return true;

        }

        private bool SkipProp(PropertyInfo property)
        {
            // Unmapped properties are ignored by both equality and hashing, which keeps the two
            // consistent.
            if (!getAvailableServerTags().Contains(property))
                return true;
            if (property.GetCustomAttribute(typeof(JsonIgnoreAttribute), false) != null)
            {
                return true;
            }
            if (property.GetCustomAttribute(typeof(IgnoreComparisionAttribute), false) != null)
            {
                return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (ReferenceEquals(null, obj)) return false;
            // Requires the exact same runtime type, so a subclass instance never equals a
            // base-typed one.
            if (obj.GetType() != GetType()) return false;
            return Equals((Base)obj);
        }

        private int getHashCode(ICollection collection)
        {
            // Lists start from 19 and other collections from 0, so equal elements hash differently
            // by collection kind. Equals compares lists as sets, so each distinct element is XORed
            // in once, in any order: element hashes 1 then 2 give 19^1^2=16.
            var result = collection is IList ? 19 : 0;
            var enumerator = collection.Cast<object>().Distinct().GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    result ^= enumerator.Current == null ? 0 : enumerator.Current.GetHashCode();
                }
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
            return result;
        }

        public override int GetHashCode()
        {

            // Folds each property hash as hash*397 XOR value; hashes 3 then 5 give 3, then
            // 3*397=1191, and 1191^5=1186.
            var hashCode = 0;
            var value = default(object);
            var prop = default(int);

            foreach (var property in GetType().GetRuntimeProperties()) {
                if (SkipProp(property)) continue;
                value = property.GetValue(this);
                // Collections hash through getHashCode so that lists that Equals treats as the
                // same set hash alike; nulls count as 0.
                prop = value != null &&
                            value is ICollection ? getHashCode(value as ICollection) : value == null ? 0 : value.GetHashCode();
                hashCode = (hashCode * 397) ^ prop;
            }

            return hashCode;

        }

        /// <summary>
        /// Copies each named source property onto a new instance of the destination type, which
        /// needs a parameterless constructor.
        /// </summary>
        public object MappingTo(Type destinationType, IDictionary<string, DestinationObjectMapping> propertyMapping)
        {
            var destinationData = Activator.CreateInstance(destinationType);
            var modelType = GetType();
            foreach (var map in propertyMapping)
            {
                var propertyValue = modelType.GetProperty(map.Key).GetValue(this);
                var customValue = default(object);
                customValue = map.Value.PropertyValueConverter != null ? map.Value.PropertyValueConverter(propertyValue) : null;
                // A converter result of null falls back to the raw value, so a converter cannot
                // map a value to null.
                customValue = customValue == null ? propertyValue : customValue;
                // The destination property is PropertyName when given, otherwise the same name; a
                // name missing on either type makes GetProperty return null and the call throws.
                destinationType.GetProperty(map.Value.PropertyName ?? map.Key).SetValue(destinationData, customValue);
            }
            return destinationData;
        }

    }
}
