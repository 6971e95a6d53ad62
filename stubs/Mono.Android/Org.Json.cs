// Stand-in for Org.Json (Mono.Android): a JSON object kept as a map, written out as JSON text.
using System.Collections.Generic;

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>A null value removes the name.</summary>
        public JSONObject Put(string name, string value)
        {
            if (value == null)
                values.Remove(name);
            else
                values[name] = value;
            return this;
        }

        public string OptString(string name) => values.TryGetValue(name, out var value) ? value.ToString() : "";

        public override string ToString() => System.Text.Json.JsonSerializer.Serialize(values);
    }
}
