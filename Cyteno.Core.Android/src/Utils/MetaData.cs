using Org.Json;

namespace Com.Cyrodor.Access.CoreUtils
{
    /// <summary>A JSON object filled in a chain of put calls.</summary>
    public class MetaData : JSONObject
    {
        public MetaData put(string key, string value)
        {
            Put(key, value);
            return this;
        }
    }
}
