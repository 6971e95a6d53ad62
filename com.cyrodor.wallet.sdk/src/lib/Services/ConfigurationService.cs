using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using com.cyrodor.Access.HelperUtils;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using Cyrodor.Access.Leashing;
using Cyteno.Core.Hash;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// The app's settings on this device, each kept in the wallet's store under its key, the passcode
    /// (kept hashed), and the prompt that confirms the user: the host's biometric prompt, else its
    /// passcode screen.
    /// </summary>
    public class ConfigurationService
    {
        internal const string DebugLogKey = "DEBUG_LOG";
        const string LeashingKey = "LEASHING_MODE";
        const string BleConnectionTimeoutKey = "BLE_CONNECTION_TIMEOUT";
        const string PasscodeKey = "PASSCODE";
        static readonly TimeSpan PromptTimeout = TimeSpan.FromMinutes(1);

        /// <summary>Every setting with the value it has until it is set (the keys as DeviceSettings names them, where it does).</summary>
        static readonly JObject Defaults = new JObject {
            [LeashingKey] = false,
            ["LEASHING_MODE_POWER"] = 0L,
            ["SHAKE_BACKGROUND"] = false,
            ["BACKGROUND_ACESS_FEEDBACK"] = 0,
            [Reader.ANTI_PASSBACK_API] = 0d,
            [BleConnectionTimeoutKey] = 10, // seconds
            ["SHOW_NOTIFICATION_FOR_HELPER"] = false,
            ["SHOW_NOTIFICATION_WHEN_WAKEUP_FROM_BEACON"] = false,
            [DebugLogKey] = false,
        };

        readonly object gate = new object();
        Action<PasscodeResponse> pending;
        string passcodeScreen;

        public static ConfigurationService Instance { get; } = new ConfigurationService();

        /// <summary>Raised with {"Data":{"Message","Title"}} when the user must type the passcode.</summary>
        internal Action<string> ShowPasscode { get; set; }

        /// <summary>The settings, with the server's public configuration; a server error comes as the Error beside them.</summary>
        public string GetSettings()
        {
            var settings = new JObject(Defaults.Properties().Select(p => new JProperty(p.Name, Store.Get(p.Name) is string value ? JToken.Parse(value) : p.Value)));
            var answer = Server.Send(HttpMethod.Get, "api/configuration");
            settings["PUBLIC_CONFIGURATION"] = (JToken) answer.Data;
            return new DataBody { Data = settings, Error = answer.Error }.toJson();
        }

        /// <summary>Turns opening by itself on or off in the scanning core, and keeps the setting.</summary>
        public string Leashing(bool isTurnOn)
        {
            var code = Save(LeashingKey, isTurnOn);
            if (code == SWDKErrorCode.Success)
                ScanningService.Instance.Leash(isTurnOn);
            return Answer(code);
        }

        /// <summary>Puts the kept leashing setting in force again, once initialize has handed the wallet its store.</summary>
        internal static void ApplyLeashing() => ScanningService.Instance.Leash(Store.Get(LeashingKey) == "true");

        public int Shake(bool isTurnOn) => (int) Save("SHAKE_BACKGROUND", isTurnOn);

        /// <summary>1 with visual and audio feedback, 0 without.</summary>
        public SWDKErrorCode AccessFeedback(int val) => Save("BACKGROUND_ACESS_FEEDBACK", val);

        /// <summary>Hours; GetAntiPass lists the reader's steps.</summary>
        public SWDKErrorCode AntiPassBack(double hours) => Save(Reader.ANTI_PASSBACK_API, hours);

        public string GetAntiPass() => new DataBody { Data = AntiPassbackValues() }.toJson();

        public int ChangeLeashingPower(long val) => (int) Save("LEASHING_MODE_POWER", val);

        public int SetBleConnectionTimeout(int seconds) => (int) Save(BleConnectionTimeoutKey, seconds);

        /// <summary>How long the BLE link waits for each step of the reader: the seconds set, else the default.</summary>
        internal TimeSpan BleConnectionTimeout() => TimeSpan.FromSeconds(Store.Get(BleConnectionTimeoutKey) is string value ? int.Parse(value) : (int) Defaults[BleConnectionTimeoutKey]);

        public string SetShowNotificationForHelper(bool isEnable) => Answer(Save("SHOW_NOTIFICATION_FOR_HELPER", isEnable));

        public string SetShowNotificationWhenWakeupFromBeacon(bool isEnable) => Answer(Save("SHOW_NOTIFICATION_WHEN_WAKEUP_FROM_BEACON", isEnable));

        /// <summary>Sets the debug log: debug entries are written while it is on.</summary>
        public string IsEnabledDebugLog(bool isEnable)
        {
            var code = Save(DebugLogKey, isEnable);
            if (code == SWDKErrorCode.Success)
                LogService.ApplyLevel(isEnable);
            return Answer(code);
        }

        public string GetLogPath(bool clearLogFiles) => LogService.Instance.Folder(clearLogFiles);

        /// <summary>Sets the passcode; once one is set, the old one must be given. An empty new one turns it off.</summary>
        public int UpdatePasscode(string oldSecret, string newSecret)
        {
            if (JavaModulePlugin.Instance().Storage == null)
                return (int) SWDKErrorCode.NotInitialized;
            if (IsPasscodeEnabled() && Check(oldSecret) != ValidatePasswordStatus.Valid)
                return (int) SWDKErrorCode.WrongPasscode;
            if (string.IsNullOrEmpty(newSecret))
                Store.Remove(PasscodeKey);
            else
                Store.Set(PasscodeKey, DependencyService.Get<IHash>().SHA512(newSecret));
            return (int) SWDKErrorCode.Success;
        }

        /// <summary>The passcode's ValidatePasswordStatus code; a right one also answers the prompt waiting for it.</summary>
        public string VerifyPasscode(string secret)
        {
            var status = Check(secret);
            if (status == ValidatePasswordStatus.Valid)
                End(PasscodeResponse.Success);
            return status.ToCodeString();
        }

        public bool IsPasscodeEnabled() => Store.Get(PasscodeKey) != null;

        /// <summary>
        /// Asks the host to confirm the user: its biometric prompt when it has one, else the passcode
        /// screen. The host answers through HandleBioResult or VerifyPasscode; a request that is left
        /// waiting is cancelled after a minute.
        /// </summary>
        internal void Confirm(string message, string title, Action<PasscodeResponse> onAnswer)
        {
            if (!IsPasscodeEnabled()) {
                onAnswer(PasscodeResponse.NoPasscode);
                return;
            }
            Cancel(PasscodeResponse.Cancelled);
            lock (gate) {
                pending = onAnswer;
                passcodeScreen = new DataBody { Data = new JObject { ["Message"] = message, ["Title"] = title } }.toJson();
            }
            Task.Delay(PromptTimeout).ContinueWith(_ => Cancel(PasscodeResponse.CancelledByTimeout, onAnswer));
            var requestBioMetric = RegisterValidateBiometric.RequestBioMetric;
            if (requestBioMetric != null)
                requestBioMetric(message, title);
            else
                HandleAnswer(PasscodeResponse.BioNotSupport);
        }

        /// <summary>The host's answer to the prompt; without biometrics the passcode screen is asked for.</summary>
        internal void HandleAnswer(PasscodeResponse response)
        {
            if (response != PasscodeResponse.BioNotSupport) {
                End(response);
                return;
            }
            string screen;
            lock (gate)
                screen = passcodeScreen;
            var showPasscode = ShowPasscode;
            if (showPasscode == null)
                End(PasscodeResponse.NeedRegisterShowPasscode);
            else if (screen != null)
                showPasscode(screen);
        }

        /// <summary>Ends the waiting prompt and asks the host to close it.</summary>
        internal void Cancel(PasscodeResponse response, Action<PasscodeResponse> only = null)
        {
            if (End(response, only))
                RegisterValidateBiometric.RequestCancelBioMetric?.Invoke();
        }

        bool End(PasscodeResponse response, Action<PasscodeResponse> only = null)
        {
            Action<PasscodeResponse> onAnswer;
            lock (gate) {
                if (pending == null || (only != null && pending != only))
                    return false;
                onAnswer = pending;
                pending = null;
                passcodeScreen = null;
            }
            Cyteno.Core.Logger.Info(nameof(ConfigurationService), $"Prompt answered: {response}");
            onAnswer(response);
            return true;
        }

        ValidatePasswordStatus Check(string secret)
        {
            var hash = Store.Get(PasscodeKey);
            if (hash == null)
                return ValidatePasswordStatus.NotSet;
            return !string.IsNullOrEmpty(secret) && DependencyService.Get<IHash>().SHA512(secret) == hash ? ValidatePasswordStatus.Valid : ValidatePasswordStatus.Invalid;
        }

        /// <summary>The anti-passback hours a reader takes: whole or half hours, in its steps.</summary>
        static double[] AntiPassbackValues() => Enumerable.Range(1, Reader.ANTI_PASS_BACK_STEP_COUNT).Select(i => i * Reader.ANTI_PASS_BACK_STEP).ToArray();

        static SWDKErrorCode Save(string key, JToken value)
        {
            if (JavaModulePlugin.Instance().Storage == null)
                return SWDKErrorCode.NotInitialized;
            Store.Set(key, value.ToString(Formatting.None));
            Cyteno.Core.Logger.Debug(nameof(ConfigurationService), $"{key} = {value.ToString(Formatting.None)}");
            return SWDKErrorCode.Success;
        }

        static string Answer(SWDKErrorCode code) => code == SWDKErrorCode.Success
            ? new DataBody { Data = true }.toJson()
            : Server.Fail(code, "The SDK is not initialized.").toJson();
    }
}
