// Stand-in for Android.Webkit (Mono.Android): the MIME table is the machine's /etc/mime.types. A
// WebView is no browser: once its window is shown it fetches the page, tells its client the page has
// finished, then runs the page's scripts' one-text-argument calls f('text') and Object.f('text'): to
// functions that a script defined as forwarding to an added JavaScript interface, or to one straight.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        static readonly Lazy<Dictionary<string, string>> types = new Lazy<Dictionary<string, string>>(() => {
            var map = new Dictionary<string, string>();
            // Without /etc/mime.types the table is empty and every lookup gives null, whereas
            // Android's table is built in.
            if (File.Exists("/etc/mime.types"))
                foreach (var line in File.ReadLines("/etc/mime.types")) {
                    var fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < fields.Length && !fields[0].StartsWith("#"); i++)
                        map.TryAdd(fields[i], fields[0]);
                }
            return map;
        });

        MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The text after the last dot of the address's last path segment, leaving out query and fragment; "" when there is none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            // Any file name is accepted here, whereas Android returns "" when the name holds
            // characters other than letters, digits and _ . - ( ) %.
            var name = (url ?? "").Split('#')[0].Split('?')[0];
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot + 1);
        }

        public string GetMimeTypeFromExtension(string extension)
            => extension != null && types.Value.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public string UserAgentString { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;

        [Obsolete]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebView : Android.Views.ViewGroup
    {
        static readonly HttpClient http = new HttpClient();
        static readonly Regex definition = new Regex(@"function\s+(\w+)\s*\(\s*(\w+)\s*\)\s*\{\s*(\w+)\.(\w+)\(\s*\2\s*\)\s*;?\s*\}");
        static readonly Regex call = new Regex(@"(?:(\w+)\.)?(\w+)\(\s*(['""])(.*?)\3\s*\)");
        readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();
        readonly Dictionary<string, (string Target, string Method)> functions = new Dictionary<string, (string, string)>();
        WebViewClient client = new WebViewClient();
        string url;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public void AddJavascriptInterface(Java.Lang.Object @object, string name) => interfaces[name] = @object;

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void LoadUrl(string url)
        {
            this.url = url;
            if (IsAttachedToWindow)
                Load();
        }

        protected override void OnAttachedToWindow()
        {
            if (url != null)
                Load();
        }

        void Load() => Task.Run(() => {
            var address = url;
            var request = new HttpRequestMessage(HttpMethod.Get, address);
            if (Settings.UserAgentString != null)
                request.Headers.TryAddWithoutValidation("User-Agent", Settings.UserAgentString);
            var page = http.Send(request).Content.ReadAsStringAsync().Result;
            // OnPageFinished runs on a thread-pool thread, whereas Android calls WebViewClient
            // methods on the UI thread.
            client.OnPageFinished(this, address);
            foreach (Match script in Regex.Matches(page, @"<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                Run(script.Groups[1].Value);
        });

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Run(script);
            // The callback always gets null, whereas Android passes the script's result as a JSON
            // string, which is the text null when the script yields nothing.
            resultCallback?.OnReceiveValue(null);
        }

        void Run(string script)
        {
            if (!Settings.JavaScriptEnabled)
                return;
            foreach (Match m in definition.Matches(script))
                functions[m.Groups[1].Value] = (m.Groups[3].Value, m.Groups[4].Value);
            foreach (Match m in call.Matches(definition.Replace(script, ""))) {
                var (target, method) = m.Groups[1].Success ? (m.Groups[1].Value, m.Groups[2].Value)
                    : functions.TryGetValue(m.Groups[2].Value, out var f) ? f : (null, null);
                if (target != null && interfaces.TryGetValue(target, out var peer))
                    peer.GetType().GetMethods().FirstOrDefault(x => x.GetCustomAttribute<JavascriptInterfaceAttribute>() != null
                        && (x.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name ?? x.Name) == method)?.Invoke(peer, new object[] { m.Groups[4].Value });
            }
        }
    }
}
