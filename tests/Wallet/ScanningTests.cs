/*
 * Drives the scanning, ranging and leashing services against simulated beacons. Each test puts
 * beacons in range, sets the door's RSSI and runs a scan cycle by hand with Manager.Scan. It then
 * checks what the Heard callbacks were sent and what the JSON answers hold. The constructor signs
 * in again, reloads credentials, enables Bluetooth, clears the cache, takes every beacon out of
 * range and turns scanning off. Dispose unregisters every listener, so each test starts from the
 * same state. Access attempts are also checked through the report lines collected in Wallet.Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Bluetooth;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Org.Altbeacon.Beacon;
using SWDK.Shared.Device;
using Xunit;

namespace WalletTests
{
    /// <summary>Scanning for the front door's reader (stubs/Devices) and opening it, signed in as ann: her staff badge 7001
    /// is on the reader's list, her parking tag 7002 is not; the lobby's beacon has no reader.</summary>
    public class ScanningTests : IDisposable
    {
        static ScanningServiceAndroid Scan => ScanningServiceAndroid.GetInstance();
        static ScanningServiceAsyncAndroid Async => ScanningServiceAsyncAndroid.GetInstance();
        static LeashingServiceAsyncAndroid Leash => LeashingServiceAsyncAndroid.GetInstance();
        static BeaconManager Manager => BeaconManager.GetInstanceForApplication(Application.Context);
        /// <summary>
        /// Looked up on every use. Tests change its Rssi and InRange freely, and the constructor
        /// resets both.
        /// </summary>
        static BeaconDevice Door => Devices.Beacon("door");

        public ScanningTests()
        {
            SignIn.As("ann@example.test", "Spring-2024");
            // Credentials are loaded before any scan, so the services have 7001 and 7002 to range
            // and open with.
            CredentialServiceAndroid.GetInstance().GetAll(true);
            BluetoothAdapter.DefaultAdapter.Enable();
            // Clearing the cache drops anything an earlier test saved, such as the garage page
            // saved in AnAppsOwnRegion_LeavesTheReadersInRange.
            CacheFacade.ClearAll();
            CacheFacade.SetCount(60000); // the tests run the scan cycles
            // Every beacon starts out of range and the door starts at -72, the farthest distance
            // used. Nothing is seen until a test calls InRange.
            foreach (var beacon in Devices.Beacons)
                beacon.InRange = false;
            Door.Rssi = -72;
            Scan.EnableScanning(false);
        }

        public void Dispose()
        {
            // Listeners from one test are dropped here, so they never hear the events raised by
            // the next test.
            Async.UnregistedRangingChangedEvent();
            Async.UnRegisterAuthenticateEvent();
            Leash.UnRegisterAuthenticateEvent();
            Scan.EnableScanning(false);
        }

        /// <summary>What a callback is sent, at once (the ranging and door events come on the scanning thread).</summary>
        sealed class Heard : Java.Lang.Object, IJavaCallback
        {
            public readonly List<string> Sent = new List<string>();

            public void Send(string text)
            {
                // Writes are serialized because events can arrive from the scanning thread. The
                // tests read Sent only after the scan that raised them.
                lock (Sent)
                    Sent.Add(text);
            }
        }

        /// <summary>
        /// Marks the beacon as present and runs one scan cycle, so the services see it at once. The
        /// beacon stays in range for later scans until a test clears InRange.
        /// </summary>
        static void InRange(string beacon)
        {
            Devices.Beacon(beacon).InRange = true;
            Manager.Scan();
        }

        /// <summary>
        /// Manual authentication answers carry Result inside Data, next to ReaderName.
        /// </summary>
        static JToken Result(string answer) => SignIn.Data(answer)["Result"];

        [Fact]
        public void EnableScanning_RangesTheSignedInUsersReaders_UntilTurnedOff()
        {
            SignIn.Session();
            // With a session but nobody signed in, enabling scanning fails with error 5. The test
            // then signs in again before enabling.
            Assert.Equal(5, SignIn.Error(Scan.EnableScanning(true)));
            SignIn.As("ann@example.test", "Spring-2024");

            Assert.True((bool) SignIn.Data(Scan.EnableScanning(true)));
            Assert.True(Scan.GetCurrentStatus());
            // Turning scanning on leaves pending changes in the cache.
            Assert.True(CacheFacade.HasChanges());

            // The async form passes the new state, false, to the callback that
            // ConfigurationTests.Await waits on.
            Assert.False((bool) SignIn.Data(ConfigurationTests.Await(cb => Async.EnableScanning(false, cb))));
            Assert.False(Scan.GetCurrentStatus());
        }

        [Theory]
        [InlineData(-72, 1, 1)] // 4.5 m: beyond both activation distances (2 m for 7001's building system, 4 m for 7002's)
        [InlineData(-69, 1, 0)] // 3.2 m
        [InlineData(-62, 0, 0)] // 1.4 m
        public void RangingChanged_TellsEachCredentialsProximityToTheReader(int rssi, int staffBadge, int parkingTag)
        {
            // Worked case at -69 (3.2 m): the badge 7001 is beyond its 2 m distance and reports 1,
            // while the tag 7002 is within its 4 m and reports 0. When the door leaves range, both
            // report 2.
            var ranging = new Heard();
            Assert.True(Async.RegistedRangingChangedEvent(ranging));
            Scan.EnableScanning(true);
            Door.Rssi = rssi;

            // The lobby beacon has no reader, so it raises no ranging event.
            InRange("lobby");
            Assert.Empty(ranging.Sent);
            InRange("door");
            // Taking the door out of range and scanning again gives the last two events, proximity
            // 2 for each credential.
            Door.InRange = false;
            Manager.Scan();

            Assert.Equal(new[] { $"7001:{staffBadge}", $"7002:{parkingTag}", "7001:2", "7002:2" },
                ranging.Sent.Select(JObject.Parse).Select(e => $"{e["CredentialId"]}:{e["CredentialProximity"]}"));
            // Once unregistered, a new sighting of the door adds nothing, so the count stays at
            // the earlier four.
            Assert.True(Async.UnregistedRangingChangedEvent());
            InRange("door");
            Assert.Equal(4, ranging.Sent.Count);
        }

        [Theory]
        [InlineData(7001, 0, "Success")]
        [InlineData(7002, 608, "InvalidCredential")]
        public void AuthenticateManual_TheReaderDecides_AndTheAttemptIsReported(long credential, int result, string reported)
        {
            Scan.EnableScanning(true);
            InRange("door");
            // Logs is cleared after the door is ranged, so only the attempt's own access report is
            // searched.
            Wallet.Log.Logs.Clear();

            var answer = ConfigurationTests.Await(cb => Async.AuthenticateManual(credential, cb));

            Assert.Equal((result, "Front door"), ((int) Result(answer), (string) SignIn.Data(answer)["ReaderName"]));
            // An accepted attempt has no Error code. A refused one has code 10 next to the
            // reader's result 608.
            Assert.Equal(result == 0 ? default(int?) : 10, (int?) JObject.Parse(answer).SelectToken("Error.Code"));
            Assert.Contains(Wallet.Log.Logs, l => l.StartsWith("ScanningService: Access report 9") && l.EndsWith($": {reported} at Front door"));
        }

        [Fact]
        public void RegisterAuthenticateEvent_HearsTheDoorsOpened()
        {
            var opened = new Heard();
            Async.RegisterAuthenticateEvent(opened);
            Scan.EnableScanning(true);
            InRange("door");

            // Only the accepted badge raises the event. 7002 is refused by the reader, and 7003 is
            // not among the user's credentials and fails with error 2. The final 7001 opens after
            // unregistering and goes unheard.
            Scan.AuthenticateManual(7001);
            Scan.AuthenticateManual(7002);
            Assert.Equal(2, SignIn.Error(Scan.AuthenticateManual(7003)));
            Async.UnRegisterAuthenticateEvent();
            Scan.AuthenticateManual(7001);

            Assert.Equal(new[] { "7001" }, opened.Sent);
        }

        [Theory]
        [InlineData("lobby", true, 7)] // NoSensorFound
        [InlineData("door", false, 6)] // NeedBluetooth
        public void AuthenticateManual_NeedsAReaderInRange_AndBluetooth(string beacon, bool bluetooth, int result)
        {
            Scan.EnableScanning(true);
            InRange(beacon);
            // Bluetooth is turned off after the door was ranged, so the reader is in range but the
            // attempt still fails with result 6.
            if (!bluetooth)
                BluetoothAdapter.DefaultAdapter.Disable();

            var answer = Scan.AuthenticateManual(7001);

            // Both failures carry error code 10 alongside their own result.
            Assert.Equal((result, 10), ((int) Result(answer), SignIn.Error(answer)));
        }

        [Theory]
        [InlineData(true, "7001")]
        [InlineData(false, "")]
        public void Leashing_OpensByItselfWhenAnAutoAuthenticatingCredentialComesNear(bool auto, string opened)
        {
            // AutoAuthentication answers 0 when set. The theory turns it on or off for the staff
            // badge only.
            Assert.Equal(0, CredentialServiceAndroid.GetInstance().AutoAuthentication(7001, auto));
            var heard = new Heard();
            Assert.True(Leash.RegisterAuthenticateEvent(heard));
            // Registering the same leashing listener a second time is refused with false.
            Assert.False(Leash.RegisterAuthenticateEvent(heard));
            Scan.EnableScanning(true);
            InRange("door");
            // At -72 the door is beyond the badge's activation distance, so nothing opens yet.
            Assert.Empty(heard.Sent);

            // Moving to -62 (1.4 m) brings the badge within its distance. Two scans run but only
            // one open is expected, so staying near does not open again.
            Door.Rssi = -62;
            Manager.Scan();
            Manager.Scan();
            Assert.Equal(opened, string.Join(",", heard.Sent));

            // After unregistering, a walk away and back adds nothing, so Sent keeps its single
            // open, or stays empty when auto is off.
            Assert.True(Leash.UnRegisterAuthenticateEvent());
            Door.Rssi = -72;
            Manager.Scan();
            Door.Rssi = -62;
            Manager.Scan();
            Assert.Equal(opened, string.Join(",", heard.Sent));
        }

        [Fact]
        public void AnAppsOwnRegion_LeavesTheReadersInRange()
        {
            var ranging = new Heard();
            Async.RegistedRangingChangedEvent(ranging);
            Scan.EnableScanning(true);
            Door.Rssi = -62;
            InRange("door");

            // Saving a page for the garage beacon's UUID gives the app a region of its own.
            // Scanning with the garage in range must leave the door's readers alone. The only
            // events are therefore the two from first ranging the door, and the badge still opens.
            CacheFacade.SavePage(CacheFacade.FindPage(Guid.Parse(Devices.Beacon("garage").Uuid), "garage-zone", 7, 3));
            InRange("garage");
            Manager.Scan();

            Assert.Equal(new[] { "7001:0", "7002:0" }, ranging.Sent.Select(JObject.Parse).Select(e => $"{e["CredentialId"]}:{e["CredentialProximity"]}"));
            Assert.Equal(0, (int) Result(Scan.AuthenticateManual(7001)));
        }

        [Fact]
        public void LeashingSetting_TurnsOpeningByItselfOnAndOff_AndHoldsAfterInitialize()
        {
            var settings = ConfigurationServiceAndroid.GetInstance();
            Assert.Equal(0, CredentialServiceAndroid.GetInstance().AutoAuthentication(7001, true));
            var opened = new Heard();
            Async.RegisterAuthenticateEvent(opened);
            Scan.EnableScanning(true);
            // WalkUp starts far at -72 with one scan and comes near at -62 with a second scan,
            // which is the approach that triggers leashing.
            void WalkUp() { Door.Rssi = -72; InRange("door"); Door.Rssi = -62; Manager.Scan(); }

            // Of the three walks, the first (setting on) and the third (on again, after
            // Wallet.Start re-initializes) open the door, and the second (off) does not. That
            // gives two 7001 events on the scanning service's authenticate listener.
            settings.Leashing(true);
            WalkUp();
            settings.Leashing(false);
            WalkUp();
            settings.Leashing(true);
            Leash.UnRegisterAuthenticateEvent();
            Wallet.Start();
            WalkUp();
            // The setting is turned off again so it does not carry into later tests.
            settings.Leashing(false);

            Assert.Equal(new[] { "7001", "7001" }, opened.Sent);
        }

        [Fact]
        public void LeashingListener_IsNotToldOfManualOpens()
        {
            var heard = new Heard();
            Leash.RegisterAuthenticateEvent(heard);
            Scan.EnableScanning(true);
            InRange("door");

            Assert.Equal(0, (int) Result(Scan.AuthenticateManual(7001)));
            // A manual open that succeeds must not reach the leashing listener.
            Assert.Empty(heard.Sent);
        }

        [Fact]
        public void ExpiredCard_IsRefusedBeforeTheReader_AndReported()
        {
            SignIn.Session();
            // A new session is signed in through OAuth as the second account. Its credentials are
            // reloaded, and 7005 among them has expired.
            SignIn.Auth.OAuthLogin("ben@example.test", "ben-oauth-token");
            CredentialServiceAndroid.GetInstance().GetAll(true);
            Scan.EnableScanning(true);
            InRange("door");
            Wallet.Log.Logs.Clear();

            var answer = Scan.AuthenticateManual(7005);

            // The expiry is caught before any exchange with the reader: result 4 and error code
            // 10. An access report ending in BAExpiry is still logged.
            Assert.Equal((4, 10), ((int) Result(answer), SignIn.Error(answer)));
            Assert.Contains(Wallet.Log.Logs, l => l.StartsWith("ScanningService: Access report") && l.EndsWith(": BAExpiry at Front door"));
        }

        [Theory]
        [InlineData(true, OpenResult.Success, "0")]
        [InlineData(false, OpenResult.Connect, null)]
        public void BleLink_WritesTheCommandAndReadsTheReadersAnswer_OverTheGattCallback(bool inRange, OpenResult result, string code)
        {
            // Calls the BLE service directly. With the door in range, the reader's answer parses
            // and its DATA_ENC is "0". Out of range, Send returns Connect and leaves answer null.
            Door.InRange = inRange;
            // The command is JSON text sent as UTF-8 bytes, carrying a card system key and a card
            // number.
            var command = Encoding.UTF8.GetBytes("{\"CARD_SYSTEM_KEY\":6001,\"CARD_NUMBER\":10234}");

            Assert.Equal(result, Xamarin.Forms.DependencyService.Get<IBLEService>().Send(Devices.Readers[0].Address, command, TimeSpan.FromSeconds(5), out var answer));
            Assert.Equal(code, answer == null ? null : (string) JObject.Parse(Encoding.UTF8.GetString(answer))["DATA_ENC"]);
        }
    }
}
