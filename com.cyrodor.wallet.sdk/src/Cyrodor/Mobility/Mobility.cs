using com.cyrodor.wallet.sdk.lib.Services;
using Newtonsoft.Json.Linq;

namespace Cyrodor.Mobility
{
    /// <summary>Hands the sync sign-in wrapper its core.</summary>
    public class VteFactory
    {
        internal static VteFactory Instance { get; } = new VteFactory();

        public AuthenticationService GetAuthenticationService() => AuthenticationService.Instance;
    }

    /// <summary>Reads the top-level fields of a JSON object.</summary>
    public class JsonParser
    {
        readonly JObject json;

        public JsonParser(string json) { this.json = JObject.Parse(json); }

        /// <summary>The field's text; "" for a null field, null for a missing one.</summary>
        public string GetString(string key) => json[key]?.ToString();
    }

    public class LoggingServiceProvider
    {
        public static LoggingServiceProvider Instance { get; } = new LoggingServiceProvider();

        public void Error(string message, string tag) => Cyteno.Core.Logger.Error(tag, message);
    }
}
