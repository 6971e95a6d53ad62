/*
 * Sends each request to the configured host with the application and session headers, and turns
 * every outcome into a DataBody envelope: either the server's own Data and Error, or an error made
 * by Fail. Send and Download block on Result until the answer arrives.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using Cyrodor.Access.Leashing;
using Cyteno.Core.Http;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// The access-control server given to initialize, reached through the registered IHttp handler.
    /// Every answer is the server's envelope; a 401, the server's word that the session is gone, ends the session.
    /// </summary>
    internal static class Server
    {
        public static DataBody Send(HttpMethod method, string path, JObject body = null)
        {
            var plugin = JavaModulePlugin.Instance();
            if (plugin.Host == null)
                return Fail(SWDKErrorCode.NotInitialized, "The SDK is not initialized.");
            HttpResponseMessage response;
            string text, session = null;
            try {
                var request = Request(method, path, out session);
                if (body != null)
                    request.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json");
                response = DependencyService.Get<IHttp>().SendAsync(request).Result;
                text = response.Content.ReadAsStringAsync().Result;
            } catch (Exception e) {
                // Blocking on Result wraps failures in an AggregateException, so the inner
                // exception carries the useful message.
                return Fail(SWDKErrorCode.NetworkError, (e.InnerException ?? e).Message);
            }
            JObject answer;
            try {
                answer = JObject.Parse(text);
            } catch (Exception) {
                // A body that is not JSON, such as an HTML error page, gives a ServerError such as
                // "502 Bad Gateway".
                return Fail(SWDKErrorCode.ServerError, $"{(int) response.StatusCode} {response.ReasonPhrase}");
            }
            // A JSON null Error becomes a C# null, so callers test Error == null for success.
            var result = new DataBody { Data = answer["Data"], Error = answer["Error"]?.Type == JTokenType.Null ? null : answer["Error"] };
            // A session ends only when the request carried one; a 401 to a sign-in sent without a
            // session just returns its error.
            if (response.StatusCode == HttpStatusCode.Unauthorized && session != null)
                plugin.EndSession(result.toJson());
            return result;
        }

        /// <summary>A file the server keeps (an avatar, a logo); null when it cannot be had.</summary>
        public static byte[] Download(string path)
        {
            try {
                var response = DependencyService.Get<IHttp>().SendAsync(Request(HttpMethod.Get, path, out _)).Result;
                // Error statuses and any exception, including one from an uninitialized host, give
                // null.
                return response.IsSuccessStatusCode ? response.Content.ReadAsByteArrayAsync().Result : null;
            } catch (Exception) {
                return null;
            }
        }

        static HttpRequestMessage Request(HttpMethod method, string path, out string session)
        {
            var plugin = JavaModulePlugin.Instance();
            // The host gets exactly one trailing slash so that a path segment on it is kept;
            // without the slash, combining would replace the host's last segment. An absolute
            // path, such as a full logo URL, replaces the host.
            var request = new HttpRequestMessage(method, new Uri(new Uri(plugin.Host.TrimEnd('/') + "/"), path));
            request.Headers.Add("APPLICATION_UUID", plugin.ApplicationUUID);
            session = Store.Get(SessionService.SessionKey);
            // The header is sent only when a session is stored, so requests made before sign-in
            // carry just the application id.
            if (session != null)
                request.Headers.Add(SessionService.SessionKey, session);
            return request;
        }

        /// <summary>The server's JSON read into the model.</summary>
        public static T Read<T>(JToken json) where T : com.cyrodor.Access.Models.Base, new()
        {
            var model = new T();
            model.Parse((JObject) json);
            return model;
        }

        public static DataBody Fail(SWDKErrorCode code, string message)
            => new DataBody { Error = new JObject { ["Code"] = (int) code, ["Message"] = message } };
    }
}
