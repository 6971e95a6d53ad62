using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk;
using com.cyrodor.wallet.sdk.lib.Services;
using VOSDK;

namespace Cyrodor.Access.Leashing
{
    /// <summary>
    /// The SDK's start for a Java app: keeps where the server is and which app and SDK key call it,
    /// hands the wallet its store, reports the SDK's version, and tells the app when its session ends.
    /// </summary>
    public class JavaModulePlugin
    {
        static readonly JavaModulePlugin instance = new JavaModulePlugin();

        public static JavaModulePlugin Instance() => instance;

        public static string Version => typeof(JavaModulePlugin).Assembly.GetName().Version.ToString(3);

        public Action<string> LogoutCallBack { get; set; }

        public string Host { get; private set; }

        public string ApplicationUUID { get; private set; }

        public string SdkUUID { get; private set; }

        internal IAsyncSideWallet Storage { get; private set; }

        public void Initialize(string host, string applicationUUID, string sdkUUID, Action<string> onVersion)
        {
            Keep(host, applicationUUID);
            SdkUUID = Guid.Parse(sdkUUID).ToString();
            onVersion(Version);
        }

        internal void Keep(string host, string applicationUUID)
        {
            Host = host;
            ApplicationUUID = Guid.Parse(applicationUUID).ToString();
            Storage = new AsyncSideWalletExtended();
            ConfigurationService.ApplyLeashing();
        }

        public void StartSession(Action<string> onResult) => Task.Run(() => onResult(SessionService.Instance.Start()));

        public void TerminateSession(Action<string> onResult) => Task.Run(() => onResult(SessionService.Instance.Terminate()));

        /// <summary>Forgets the session and its user, and tells the app why.</summary>
        internal void EndSession(string message)
        {
            Store.Remove(SessionService.SessionKey);
            Store.Remove(Net.Cyrodor.Wallet.Sdk.UserSideWallet.ActiveUserKey);
            LogoutCallBack?.Invoke(message);
        }
    }
}
