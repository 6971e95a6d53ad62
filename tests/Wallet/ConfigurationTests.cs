/*
 * Tests the configuration service through its synchronous and callback-based singletons. They
 * check that settings survive a restart, that the passcode is stored as a hash and changed only
 * with the old one, and that a biometric prompt goes to host callbacks whose answers end the
 * waiting validation. Wallet.Start restarts the session, and SetPasscode brings the passcode to a
 * known value whatever an earlier test left.
 */
using System;
using System.Linq;
using com.cyrodor.wallet.sdk;
using Cyrodor.Xamarin.Essentials;
using Cyteno.Core.Hash;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace WalletTests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// The JSON answer of a setter that succeeded: data true and no error.
        /// </summary>
        const string Done = "{\"Data\":true,\"Error\":null}";
        static ConfigurationServiceAndroid Sync => ConfigurationServiceAndroid.GetInstance();
        static ConfigurationServiceAsyncAndroid Async => ConfigurationServiceAsyncAndroid.GetInstance();

        /// <summary>Calls an async wrapper and gives its first answer.</summary>
        internal static string Await(Action<Callback> call)
        {
            var callback = new Callback();
            call(callback);
            return callback.Next();
        }

        /// <summary>Sets the passcode, whichever of the tests' passcodes is set before.</summary>
        static void SetPasscode(string secret) => Assert.Contains(new[] { null, "1234", "4321" }, old => Sync.UpdatePasscode(old, secret) == 0);

        [Fact]
        public void Settings_AreKeptOverARestartAndReadBackWithThePublicConfiguration()
        {
            Wallet.Start();
            Assert.Equal(Done, Sync.Leashing(true));
            Assert.Equal(0, Sync.Shake(true));
            Assert.Equal(0, Sync.AccessFeedback(1));
            Assert.Equal(0, Sync.AntiPassBack(2.5));
            Assert.Equal(0, Sync.ChangeLeashingPower(-70));
            Assert.Equal(0, Sync.SetBleConnectionTimeout(15));
            Assert.Equal(Done, Sync.SetShowNotificationForHelper(true));
            Assert.Equal(Done, Await(cb => Async.SetShowNotificationWhenWakeupFromBeacon(true, cb)));
            // The async Leashing(false) comes after the sync Leashing(true), so the later value,
            // false, is the one that must be read back.
            Assert.Equal(Done, Await(cb => Async.Leashing(false, cb)));

            // Restarting before the read proves the values were stored and not just held in
            // memory.
            Wallet.Start();
            var settings = JObject.Parse(Sync.Get());

            // The async Get must give the same JSON as the sync one.
            Assert.Equal(settings.ToString(), JObject.Parse(Await(cb => Async.Get(cb))).ToString());
            var data = settings["Data"];
            Assert.Equal((false, -70L, true, 1, 2.5, 15, true, true), ((bool) data["LEASHING_MODE"], (long) data["LEASHING_MODE_POWER"], (bool) data["SHAKE_BACKGROUND"],
                (int) data["BACKGROUND_ACESS_FEEDBACK"], (double) data["ANTI_PASSBACK"], (int) data["BLE_CONNECTION_TIMEOUT"],
                (bool) data["SHOW_NOTIFICATION_FOR_HELPER"], (bool) data["SHOW_NOTIFICATION_WHEN_WAKEUP_FROM_BEACON"]));
            Assert.Equal("Wallet SDK", (string) data["PUBLIC_CONFIGURATION"]["SWDK_NAME"]);
            Assert.Equal(JTokenType.Null, settings["Error"].Type);
        }

        [Fact]
        public void Settings_WithoutTheServer_ComeWithTheNetworkError()
        {
            var callback = new Callback();
            // Starts a session against an address where nothing listens, so the server cannot be
            // reached; the callback's first answer is awaited before going on.
            SessionAsyncAndroid.GetInstance().Initialize("http://127.0.0.1:1/", Wallet.ApplicationUUID, Wallet.SdkUUID, callback);
            callback.Next();
            // The setting is still stored locally and read back, but the answer carries error code
            // 3.
            Assert.Equal(0, Sync.Shake(true));

            var settings = JObject.Parse(Sync.Get());
            // Restarting the normal session keeps the unreachable one from carrying into the next
            // test.
            Wallet.Start();

            Assert.True((bool) settings["Data"]["SHAKE_BACKGROUND"]);
            Assert.Equal(3, (int) settings["Error"]["Code"]);
        }

        [Fact]
        public void AntiPassbackValues_AreTheReadersSteps()
        {
            Wallet.Start();

            var values = JObject.Parse(Sync.GetAntiPassBackValues())["Data"].Select(v => (double) v).ToList();

            // Sixty values, with 0.5 first, 1.0 second and 30.0 last, which fits steps of 0.5 (60
            // × 0.5 = 30).
            Assert.Equal((60, 0.5, 1.0, 30.0), (values.Count, values[0], values[1], values[59]));
            Assert.Equal(Sync.GetAntiPassBackValues(), Await(cb => Async.GetAntiPassbackValues(cb)));
        }

        [Fact]
        public void Passcode_IsKeptHashedVerifiedAndChangedOnlyWithTheOldOne()
        {
            Wallet.Start();
            // With the passcode cleared, it is reported as disabled and verifying any passcode
            // answers 2.
            SetPasscode("");
            Assert.False(Sync.IsPasscodeEnabled());
            Assert.Equal("2", Sync.VerifyPasscode("1234"));

            Assert.Equal(0, Sync.UpdatePasscode(null, "1234"));

            Assert.True(Sync.IsPasscodeEnabled());
            // The stored value, read from SecureStorage, is the SHA512 of the passcode computed by
            // the registered IHash.
            Assert.Equal(DependencyService.Get<IHash>().SHA512("1234"), SecureStorage.GetAsync("PASSCODE").Result);
            Assert.Equal("0", Sync.VerifyPasscode("1234"));
            Assert.Equal("0", Await(cb => Async.VerifyPasscode("1234", cb)));
            // A wrong old passcode is refused with 7 and leaves the passcode unchanged, which the
            // next call proves.
            Assert.Equal(7, Sync.UpdatePasscode("9999", "4321"));
            Assert.Equal(0, Sync.UpdatePasscode("1234", "4321"));
            Assert.Equal("0", Sync.VerifyPasscode("4321"));
            // An empty new passcode turns the passcode off.
            Assert.Equal(0, Sync.UpdatePasscode("4321", ""));
            Assert.False(Sync.IsPasscodeEnabled());
        }

        [Theory]
        [InlineData("9999")]
        [InlineData("")]
        public void WrongPasscode_IsInvalid(string secret)
        {
            Wallet.Start();
            SetPasscode("1234");

            // A wrong passcode and an empty one both answer 1.
            Assert.Equal("1", Sync.VerifyPasscode(secret));
            Assert.Equal("1", Await(cb => Async.VerifyPasscode(secret, cb)));
        }

        [Fact]
        public void ValidateBiometric_AsksTheHostsPromptAndGivesItsAnswer()
        {
            Wallet.Start();
            SetPasscode("1234");
            var request = new Callback();
            // The host's handler receives each prompt as JSON, and HandleBioResult is how the host
            // replies.
            Async.RegisterBiometricEvent(request);
            var answer = new Callback();

            Async.ValidateBioMatric("Open the door", "Confirm", answer);
            Assert.Equal("{\"Data\":{\"Message\":\"Open the door\",\"Title\":\"Confirm\"},\"Error\":null}", request.Next());
            // The host's result of 4 becomes the answer to the validation.
            Async.HandleBioResult(4);

            Assert.Equal("4", answer.Next());
            // Unregistered so that the next test starts with no prompt handler.
            Async.unRegisterBioMetricEvent();
        }

        [Fact]
        public void WithoutBiometrics_ThePasscodeScreenIsShownAndTheRightPasscodeAnswers()
        {
            Wallet.Start();
            SetPasscode("1234");
            var request = new Callback();
            Async.RegisterBiometricEvent(request);
            var screen = new Callback();
            Async.RegisterShowPasscode(screen);
            var answer = new Callback();

            Async.ValidateBioMatric("Open the door", "Confirm", answer);
            request.Next();
            // Result 5 makes the service fall back to the passcode screen with the same message
            // and title. A wrong passcode leaves the validation waiting, and the right one answers
            // it with 4.
            Async.HandleBioResult(5);
            Assert.Equal("{\"Data\":{\"Message\":\"Open the door\",\"Title\":\"Confirm\"},\"Error\":null}", screen.Next());
            Assert.Equal("1", Sync.VerifyPasscode("9999"));
            Assert.Equal("0", Sync.VerifyPasscode("1234"));

            Assert.Equal("4", answer.Next());
            Async.unRegisterShowPasscode();
            Async.unRegisterBioMetricEvent();
        }

        [Theory]
        [InlineData("", "1")]
        [InlineData("1234", "6")]
        public void ValidateBiometric_WithNoPasscodeOrNoWayToAsk_AnswersAtOnce(string passcode, string response)
        {
            Wallet.Start();
            SetPasscode(passcode);

            // No handler is registered here. With no passcode the answer is 1, and with a passcode
            // but no way to prompt it is 6; both come without waiting.
            Assert.Equal(response, Await(cb => Async.ValidateBioMatric("Open the door", "Confirm", cb)));
        }

        [Fact]
        public void APromptLeftWaiting_IsCancelledByTheNextOneAndByCleanup()
        {
            Wallet.Start();
            SetPasscode("1234");
            var request = new Callback();
            Async.RegisterBiometricEvent(request);
            var cancel = new Callback();
            Async.RegisterCancelBiometric(cancel);
            var first = new Callback();
            var second = new Callback();

            Async.ValidateBioMatric("First", "Confirm", first);
            // A second prompt made while the first is waiting ends the first with 2 and signals
            // the cancel handler with an empty string; cleanupService then does the same for the
            // second prompt.
            Async.ValidateBioMatric("Second", "Confirm", second);
            Assert.Equal("2", first.Next());
            Assert.Equal("", cancel.Next());
            Async.cleanupService();
            Assert.Equal("2", second.Next());
            Assert.Equal("", cancel.Next());
            // The host still received both prompts, and the second one carries its own message.
            Assert.Contains("\"Second\"", new[] { request.Next(), request.Next() }[1]);

            Async.unRegisterCancelBiometric();
            Async.unRegisterBioMetricEvent();
        }
    }
}
