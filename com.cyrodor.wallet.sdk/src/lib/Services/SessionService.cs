using System.Net.Http;
using com.cyrodor.wallet.sdk.enums;
using Cyteno.Core.Device;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// The SDK's session: opened with the server for this device, its key kept in the wallet's store.
    /// </summary>
    public class SessionService
    {
        internal const string SessionKey = "SESSION_KEY";

        public static SessionService Instance { get; } = new SessionService();

        public string Start()
        {
            var answer = Server.Send(HttpMethod.Post, "api/sessions", new JObject { ["UDID"] = GetUDID() });
            if (answer.Error == null)
                Store.Set(SessionKey, (string) ((JObject) answer.Data)[SessionKey]);
            return answer.toJson();
        }

        public bool IsExisted() => Store.Get(SessionKey) != null;

        /// <summary>Closes the session with the server and here; the app hears of it as a logout.</summary>
        public string Terminate()
        {
            var key = Store.Get(SessionKey);
            if (key == null)
                return Server.Fail(SWDKErrorCode.NoSession, "No session is open.").toJson();
            var answer = Server.Send(HttpMethod.Delete, "api/sessions/" + key).toJson();
            Cyrodor.Access.Leashing.JavaModulePlugin.Instance().EndSession(answer);
            return answer;
        }

        public string GetUDID() => DependencyService.Get<IDeviceService>().GetDeviceInformation().udid;
    }
}
