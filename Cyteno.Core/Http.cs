/*
 * Sends HTTP requests through one HttpClient built lazily from the subclass's GetHandler, and logs
 * each exchange through Logger in as much detail as the set HttpLogLevel allows.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Cyteno.Core.Http;

namespace Cyteno.Core.Interfaces
{
    /// <summary>The HTTP client: requests go through the platform's handler (GetHandler), logged as the level set asks.</summary>
    public abstract class ICustomHttpHandlerService : IHttp
    {
        const string TAG = "Http";
        HttpClient client;
        /// <summary>
        /// Starts at None, the enum's first member, so nothing is logged until SetLogLevel is
        /// called.
        /// </summary>
        HttpLogLevel level;

        public abstract HttpMessageHandler GetHandler();

        public void SetLogLevel(HttpLogLevel level) => this.level = level;

        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken = default)
        {
            // GetHandler is called when the first request is sent, not at construction, and that
            // same client serves every later request.
            LazyInitializer.EnsureInitialized(ref client, () => new HttpClient(GetHandler()));
            // Levels stack because of the >= tests: Basic logs the request and response lines,
            // Headers adds the headers, and Body adds the bodies too.
            if (level >= HttpLogLevel.Basic)
                Logger.Info(TAG, $"--> {request.Method} {request.RequestUri}");
            if (level >= HttpLogLevel.Headers)
                Logger.Info(TAG, request.Headers.ToString());
            if (level >= HttpLogLevel.Body && request.Content != null)
                Logger.Info(TAG, await request.Content.ReadAsStringAsync(cancellationToken));
            // Timing starts after the request has been logged, so the ms figure covers only the
            // send.
            var watch = Stopwatch.StartNew();
            var response = await client.SendAsync(request, cancellationToken);
            if (level >= HttpLogLevel.Basic)
                Logger.Info(TAG, $"<-- {(int) response.StatusCode} {request.RequestUri} ({watch.ElapsedMilliseconds} ms)");
            if (level >= HttpLogLevel.Headers)
                Logger.Info(TAG, response.Headers.ToString());
            if (level >= HttpLogLevel.Body)
                Logger.Info(TAG, await response.Content.ReadAsStringAsync(cancellationToken));
            return response;
        }
    }
}
