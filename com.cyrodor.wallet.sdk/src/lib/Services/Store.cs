using Cyrodor.Access.Leashing;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// The wallet's local values, in the key/value store the program hands to the plugin; before
    /// initialize there is none, and nothing is kept.
    /// </summary>
    internal static class Store
    {
        public static string Get(string key) => JavaModulePlugin.Instance().Storage?.getAsync(key).Result;

        public static void Set(string key, string value) => JavaModulePlugin.Instance().Storage?.setAsync(key, value).Wait();

        public static void Remove(string key) => JavaModulePlugin.Instance().Storage?.remove(key);
    }
}
