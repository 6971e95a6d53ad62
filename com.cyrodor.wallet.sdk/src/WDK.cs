using System;
using System.Threading.Tasks;
using com.cyrodor.Access.HelperUtils;
using com.cyrodor.wallet.sdk.lib.Models;
using com.cyrodor.wallet.sdk.lib.Services;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>The configuration, passcode and prompt calls answered through a callback, off the caller's thread.</summary>
    public class WDK
    {
        static readonly WDK instance = new WDK();

        public static WDK GetInstance() => instance;

        static ConfigurationService Core => ConfigurationService.Instance;

        static void Run(Func<string> call, Action<string> onResult) => Task.Run(() => onResult(call()));

        public void get_public_configuration(Action<string> onResult) => Run(Core.GetSettings, onResult);

        public void e_leashing(bool isTurnOn, Action<string> onResult) => Run(() => Core.Leashing(isTurnOn), onResult);

        public void verify_passcode(string secret, Action<string> onResult) => Run(() => Core.VerifyPasscode(secret), onResult);

        public void GetAntiPassbackValues(Action<string> onResult) => Run(Core.GetAntiPass, onResult);

        public void enableDebugLog(bool isEnable, Action<string> onResult) => Run(() => Core.IsEnabledDebugLog(isEnable), onResult);

        public void setShowNotificationForHelper(bool isEnable, Action<string> onResult) => Run(() => Core.SetShowNotificationForHelper(isEnable), onResult);

        public void setShowNotificationWhenWakeupFromBeacon(bool isEnable, Action<string> onResult) => Run(() => Core.SetShowNotificationWhenWakeupFromBeacon(isEnable), onResult);

        /// <summary>Ends what the service has waiting: a prompt still open is cancelled before this returns.</summary>
        public void cleanupService(Action<string> onResult)
        {
            Core.Cancel(PasscodeResponse.Cancelled);
            Task.Run(() => onResult(new DataBody { Data = true }.toJson()));
        }

        public void RegisterShowPasscode(Action<string> onShow) => Core.ShowPasscode = onShow;

        public void UnRegisterShowPasscode() => Core.ShowPasscode = null;

        /// <summary>
        /// Confirms the user (biometric prompt or passcode screen); answers with the PasscodeResponse
        /// code. The request is made before this returns, so the host's answer cannot come before it.
        /// </summary>
        public void ForceShowPasscode(string message, string title, Action<string> onResult)
            => Core.Confirm(message, title, response => Task.Run(() => onResult(((int) response).ToString())));
    }

    /// <summary>The host's biometric prompt: the core asks for it and for its cancel; the host answers with a PasscodeResponse value.</summary>
    public static class RegisterValidateBiometric
    {
        public static Action<string, string> RequestBioMetric { get; set; }

        public static Action RequestCancelBioMetric { get; set; }

        public static void HandleBioResult(int result) => ConfigurationService.Instance.HandleAnswer((PasscodeResponse) result);
    }
}
