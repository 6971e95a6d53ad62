/*
 * Tests SDK start-up and the session lifecycle. Initialization reports its version or error
 * message through the callback. Sessions are started and terminated, and the logout event follows
 * a termination, including one forced by the server. Also covered are the device id and info, the
 * Bluetooth receivers and the storage-key builder event. Most tests begin with Wallet.Start and
 * read JSON answers directly or through SignIn.
 */
using System;
using System.IO;
using System.Net.Http;
using Android.App;
using Android.Bluetooth;
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WalletTests
{
    public class StartTests
    {
        [Fact]
        public void Initialize_ReportsTheVersion()
        {
            var callback = new Callback();

            SessionAsyncAndroid.GetInstance().Initialize(Wallet.Host, Wallet.ApplicationUUID, Wallet.SdkUUID, callback);

            // On success the callback gets the bare version string rather than a JSON answer.
            Assert.Equal("1.0.0", callback.Next());
        }

        [Theory]
        [InlineData("$HOST", "not-a-uuid", "Unrecognized Guid format.")]
        public void Initialize_ThatFails_ReportsTheMessage(string host, string applicationUUID, string message)
        {
            var callback = new Callback();

            // $HOST in the data is replaced with the real host, so only the malformed application
            // UUID fails, and its parse message is passed on as it stands.
            SessionAsyncAndroid.GetInstance().Initialize(host.Replace("$HOST", Wallet.Host), applicationUUID, Wallet.SdkUUID, callback);

            Assert.Equal(message, callback.Next());
        }

        [Fact]
        public void Session_StartsExistsAndTerminatesWithALogout()
        {
            Wallet.Start();
            var sessions = SessionAsyncAndroid.GetInstance();
            var logout = new Callback();
            sessions.RegisterLogoutEvent(logout);
            var started = new Callback();

            sessions.StartSession(started);

            Assert.NotNull(JObject.Parse(started.Next())["Data"]["SESSION_KEY"]);
            Assert.True(SessionAndroid.GetInstance().IsExisted());
            // Terminating answers Data true, and the logout listener gets the same answer.
            // Terminating again with no session gives error 6.
            Assert.Equal("{\"Data\":true,\"Error\":null}", SessionAndroid.GetInstance().TerminateSession());
            Assert.False(SessionAndroid.GetInstance().IsExisted());
            Assert.Equal("{\"Data\":true,\"Error\":null}", logout.Next());
            Assert.Equal(6, (int) JObject.Parse(SessionAndroid.GetInstance().TerminateSession())["Error"]["Code"]);
        }

        [Fact]
        public void ACallBeforeSignIn_IsRefused_AndTheSessionStaysForTheLogin()
        {
            SignIn.Session();

            // Before sign-in a protected call gets 403, but the session survives, so a login on it
            // still succeeds.
            Assert.Equal(403, SignIn.Error(CredentialSystemServiceAndroid.GetInstance().GetAll()));

            Assert.True(SessionAndroid.GetInstance().IsExisted());
            Assert.Equal("2001", (string) SignIn.Data(SignIn.Auth.Login("ann@example.test", "Spring-2024"))["Id"]);
        }

        [Fact]
        public void ACallOnASessionTheServerClosed_EndsTheSessionWithALogout()
        {
            SignIn.Session();
            var logout = new Callback();
            SessionAsyncAndroid.GetInstance().RegisterLogoutEvent(logout);
            var key = (string) SignIn.Data(SessionAndroid.GetInstance().StartSession())["SESSION_KEY"];
            // Deleting the session on the server directly, with its key in the header, makes the
            // next SDK call answer 401. The same 401 reaches the logout listener and ends the
            // local session.
            var close = new HttpRequestMessage(HttpMethod.Delete, Wallet.Host + "/api/sessions/" + key);
            close.Headers.Add("SESSION_KEY", key);
            new HttpClient().Send(close);

            Assert.Equal(401, SignIn.Error(UserServiceAndroid.GetInstance().RefreshAll()));

            Assert.Equal(401, SignIn.Error(logout.Next()));
            Assert.False(SessionAndroid.GetInstance().IsExisted());
        }

        [Fact]
        public void GetUDID_IsTheDeviceServicesId()
        {
            Wallet.Start();

            var udid = SessionAndroid.GetInstance().GetUDID();

            // The UDID parses as a GUID and is the same on every call.
            Assert.True(Guid.TryParse(udid, out _));
            Assert.Equal(udid, SessionAndroid.GetInstance().GetUDID());
        }

        [Fact]
        public void GetInfo_GivesTheSdkVersionAndTheDevice()
        {
            Wallet.Start();

            var info = JObject.Parse(VersionManagerAndroid.GetInstance().GetInfo());

            Assert.Equal("1.0.0", (string) info["Version"]);
            Assert.Equal(Android.OS.Build.Model, (string) info["Model"]);
        }

        [Fact]
        public void Receivers_HearBluetoothWhileRegistered()
        {
            Wallet.Start();
            var context = Application.Context;
            var session = SessionAndroid.GetInstance();

            Assert.True(session.RegisterBleServices(context));
            SessionAsyncAndroid.GetInstance().SetActiveContext(context);
            // Setting the same active context twice is allowed.
            SessionAsyncAndroid.GetInstance().SetActiveContext(context);
            Wallet.Log.Logs.Clear();
            BluetoothAdapter.DefaultAdapter.Disable();
            BluetoothAdapter.DefaultAdapter.Enable();

            // Toggling Bluetooth off and on must reach both receivers while they are registered.
            Assert.Contains("BatteryStatusReceiver: Bluetooth Off", Wallet.Log.Logs);
            Assert.Contains("BeaconReceiver: Bluetooth On", Wallet.Log.Logs);
            Assert.NotEqual(IntPtr.Zero, context.Handle);

            // Unregistering answers true twice in a row but false for a null context. Once
            // unregistered, toggling Bluetooth logs nothing from either receiver.
            Assert.True(session.UnRegisterBleServices(context));
            Assert.True(session.UnRegisterBleServices(context));
            SessionAsyncAndroid.GetInstance().SetActiveContext(null);
            Wallet.Log.Logs.Clear();
            BluetoothAdapter.DefaultAdapter.Disable();
            BluetoothAdapter.DefaultAdapter.Enable();
            Assert.DoesNotContain(Wallet.Log.Logs, l => l.StartsWith("BatteryStatusReceiver:") || l.StartsWith("BeaconReceiver:"));
            Assert.False(session.UnRegisterBleServices(null));
        }

        [Fact]
        public void StrongBoxEvent_HandsTheKeyBuilderOverWhenTheStorageKeyIsMade()
        {
            Wallet.Start();
            // The keystore file is removed so that starting the session has to make the storage
            // key. Making it raises the StrongBox event, after which the builder is available.
            if (File.Exists(Path.Combine(Wallet.Root, "keystore")))
                File.Delete(Path.Combine(Wallet.Root, "keystore"));
            var sessions = SessionAsyncAndroid.GetInstance();
            var callback = new Callback();
            sessions.RegisterStrongboxSettingEvent(callback);

            Assert.Null(sessions.GetStorageKeyBuilder());
            var started = new Callback();
            sessions.StartSession(started);
            // Waiting on the start callback makes sure the session has started before the event is
            // checked.
            started.Next();

            Assert.Equal("TRY_SET_STRONG_BOX_FOR_BUILDER", callback.Next());
            Assert.NotNull(sessions.GetStorageKeyBuilder());
            Assert.True(SessionAndroid.GetInstance().IsExisted());
        }
    }
}
