/*
 * Holds SignIn, the helpers the wallet tests share, and the tests of the authentication service.
 * The helpers start sessions, sign in, read JSON answers, pull codes from Outbox and drive the
 * sign-in dialogs. Answers are JSON with Data and Error members. Called turns an async call into
 * its answer by running it on a worker task and waiting on the callback. The tests cover password,
 * provider, one-time code, captcha, call, registration, device activation and single sign-on
 * flows. Each starts from a new session and checks that every code or link works once.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WalletTests
{
    /// <summary>A Java app's session and sign-in against the server stand-in, and what the server sent people.</summary>
    static class SignIn
    {
        public static AuthenticationServiceAndroid Auth => AuthenticationServiceAndroid.GetInstance();

        public static AuthenticationServiceAsyncAndroid Async => AuthenticationServiceAsyncAndroid.GetInstance();

        /// <summary>A started SDK with a new session and no one signed in.</summary>
        public static void Session()
        {
            // An existing session is terminated first so nobody stays signed in. Checking
            // IsExisted avoids terminating when there is no session, which StartTests shows
            // answers error 6.
            Wallet.Start();
            if (SessionAndroid.GetInstance().IsExisted())
                SessionAndroid.GetInstance().TerminateSession();
            SessionAndroid.GetInstance().StartSession();
        }

        /// <summary>A new session, once no dialog of an earlier sign-in is on screen.</summary>
        public static void SessionWithNoDialog()
        {
            Session();
            // Polls every 20 ms up to 500 times, about 10 s. It goes on even if a dialog is still
            // showing after that.
            for (int i = 0; Dialog.Showing != null && i < 500; i++)
                Thread.Sleep(20);
        }

        /// <summary>
        /// When nothing is returned, Data is a JSON null token rather than a C# null, as the Type
        /// check in the failed-login test relies on.
        /// </summary>
        public static JToken Data(string answer) => JObject.Parse(answer)["Data"];

        /// <summary>
        /// An answer whose Error is null makes the indexing throw, so this is only called where a
        /// failure is expected.
        /// </summary>
        public static int Error(string answer) => (int) JObject.Parse(answer)["Error"]["Code"];

        /// <summary>
        /// Answers the signed-in user's Id. A failed login has no Data object, so the indexing
        /// throws and the calling test stops here.
        /// </summary>
        public static string As(string user, string password)
        {
            Session();
            return (string) Data(Auth.Login(user, password))["Id"];
        }

        /// <summary>The code, password, or link in the last message sent to the phone or address.</summary>
        public static string Sent(string to, string pattern = @"\d{6}") => Regex.Match(Outbox.Last(to), pattern).Value;

        /// <summary>Reads the captcha's image, as a person does.</summary>
        public static string Captcha()
        {
            // The captcha is always refreshed for the first test account, whatever account it is
            // later used with. Its base64 image decodes to markup, and the regex returns the inner
            // text of the text element.
            var image = Encoding.UTF8.GetString(Convert.FromBase64String((string) Data(Auth.RefreshCaptcha("ann@example.test"))["base64Image"]));
            return Regex.Match(image, "<text[^>]*>(.*)</text>").Groups[1].Value;
        }

        /// <summary>What an async call sends its callback (some run on the caller's thread: this is not it).</summary>
        public static string Called(Action<IJavaCallback> call)
        {
            var callback = new Callback();
            // Running the call on Task.Run lets this thread wait in Next even when the call blocks
            // until it has answered. Only the first answer sent is returned.
            Task.Run(() => call(callback));
            return callback.Next();
        }

        /// <summary>The dialog on screen, once one is.</summary>
        public static Dialog Shown()
        {
            for (int i = 0; Dialog.Showing == null; i++) {
                Assert.True(i < 1500, "no dialog within 30 s");
                Thread.Sleep(20);
            }
            return Dialog.Showing;
        }

        /// <summary>The host's user presses the Close button of the dialog on screen.</summary>
        public static void PressClose()
        {
            // The dialog's content is the first child of its decor view. The Close button is found
            // among that layout's direct children by its text, and Single fails if there is not
            // exactly one.
            var layout = (ViewGroup) ((ViewGroup) Shown().Window.DecorView).GetChildAt(0);
            Enumerable.Range(0, layout.ChildCount).Select(layout.GetChildAt).OfType<Button>().Single(b => b.Text == "Close").PerformClick();
        }
    }

    public class SignInTests
    {
        [Fact]
        public void Login_SignsTheUserInAsTheActiveUser()
        {
            SignIn.Session();

            var answer = SignIn.Called(cb => SignIn.Async.Login("ann@example.test", "Spring-2024", cb));

            Assert.Equal("2001", (string) SignIn.Data(answer)["Id"]);
            Assert.Equal("Ann Lee", (string) SignIn.Data(answer)["Name"]);
            // The active user must be exactly the JSON that the login answered as Data.
            Assert.True(JToken.DeepEquals(SignIn.Data(answer), SignIn.Data(UserServiceAndroid.GetInstance().GetActiveUser())));
        }

        [Theory]
        [InlineData("ann@example.test", "spring-2024", 403, "The password is wrong.")]
        [InlineData("nobody@example.test", "Spring-2024", 404, "No account is known")]
        [InlineData("+15550103", null, 403, "The account is not activated.")]
        [InlineData("", "Spring-2024", 2, "Value cannot be null.")]
        public void Login_ThatFails_GivesTheErrorAndSignsNoOneIn(string user, string password, int code, string message)
        {
            SignIn.Session();
            // A null password in the data marks the unactivated phone, whose requested OTP is then
            // used as the password.
            if (password == null) {
                // Cleo's phone, with the code sent to it: her account is not activated yet.
                SignIn.Auth.RequestOTP(user);
                password = SignIn.Sent(user);
            }

            var error = JObject.Parse(SignIn.Auth.Login(user, password))["Error"];
            Assert.Equal(code, (int) error["Code"]);
            Assert.StartsWith(message, (string) error["Message"]);
            // Whatever the failure, no active user remains afterwards.
            Assert.Equal(JTokenType.Null, SignIn.Data(UserServiceAndroid.GetInstance().GetActiveUser()).Type);
        }

        [Theory]
        [InlineData(true, "ann@example.test", "ann-google-id-token", "2001")]
        [InlineData(false, "ben@example.test", "ben-oauth-token", "2004")]
        [InlineData(true, "ann@example.test", "forged", null)]
        [InlineData(false, "ann@example.test", "ben-oauth-token", null)]
        public void ProviderLogin_TakesTheAccountsToken(bool google, string email, string token, string id)
        {
            SignIn.Session();

            // The flag picks the provider: GoogleLogin or OAuthLogin. A forged token, or another
            // account's token, is refused with 403.
            var answer = SignIn.Called(cb => { if (google) SignIn.Async.GoogleLogin(email, token, cb); else SignIn.Async.OAuthLogin(email, token, cb); });

            if (id == null)
                Assert.Equal(403, SignIn.Error(answer));
            else
                Assert.Equal(id, (string) SignIn.Data(answer)["Id"]);
        }

        [Fact]
        public void OtpLogin_TakesTheCodeSentOnce()
        {
            SignIn.Session();
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => SignIn.Async.RequestOTP("+15550101", cb))));
            var code = SignIn.Sent("+15550101");

            // The wrong code is whichever of 000000 and 000001 differs from the sent one, so it
            // can never match by chance.
            Assert.Equal(403, SignIn.Error(SignIn.Auth.OTPLogin("+15550101", code == "000000" ? "000001" : "000000")));
            Assert.Equal("2001", (string) SignIn.Data(SignIn.Called(cb => SignIn.Async.OTPLogin("+15550101", code, cb)))["Id"]);
            // The right code is refused once used, and a request for an unknown phone gets 404.
            Assert.Equal(403, SignIn.Error(SignIn.Auth.OTPLogin("+15550101", code)));
            Assert.Equal(404, SignIn.Error(SignIn.Auth.RequestOTP("+15559999")));
        }

        [Fact]
        public void RequestOTP_WithACaptcha_TakesItsCodeOnce()
        {
            SignIn.Session();
            var captcha = SignIn.Captcha();

            Assert.True((bool) SignIn.Data(SignIn.Called(cb => SignIn.Async.RequestOTP("+15550105", captcha, cb))));
            Assert.Matches(@"^SMS: your sign-in code is \d{6}\.$", Outbox.Last("+15550105"));
            // The captcha is read before the request and accepted only once. Reusing it gives 403.
            Assert.Equal(403, SignIn.Error(SignIn.Auth.RequestOTP("+15550105", captcha)));
        }

        [Fact]
        public void CallOTP_CallsAndTellsTheCallsStatus()
        {
            SignIn.Session();
            // A wrong captcha is refused with 403 before any call is placed.
            Assert.Equal(403, SignIn.Error(SignIn.Auth.RequestMakeCallOTP("+15550106", "WRONG")));

            // The call answers a sid, which GetCallStatus gives back. A second call request for
            // the same phone is refused with 409, even with a fresh captcha.
            var call = SignIn.Data(SignIn.Called(cb => SignIn.Async.RequestMakeCallOTP("+15550106", SignIn.Captcha(), cb)));
            var status = SignIn.Data(SignIn.Called(cb => SignIn.Async.GetCallStatus("+15550106", cb)));

            Assert.Equal((string) call["sid"], (string) status["sid"]);
            Assert.Equal("ringing", (string) status["status"]);
            Assert.StartsWith("Call: your sign-in code is", Outbox.Last("+15550106"));
            Assert.Equal(409, SignIn.Error(SignIn.Auth.RequestMakeCallOTP("+15550106", SignIn.Captcha())));
        }

        [Fact]
        public void LoginToOrganization_SwitchesToTheAccountsUserThere()
        {
            SignIn.As("ann@example.test", "Spring-2024");

            // Only account 1001 with organization 3001 is admitted here. The other organization
            // and the other account both get 403.
            Assert.Equal("3001", (string) SignIn.Data(SignIn.Called(cb => SignIn.Async.LoginToCompany("1001", "3001", cb)))["OrganizationId"]);
            Assert.Equal(403, SignIn.Error(SignIn.Auth.LoginToOrganization("1001", "3003")));
            Assert.Equal(403, SignIn.Error(SignIn.Auth.LoginToOrganization("1002", "3001")));
        }

        [Fact]
        public void GetAuthenticationInfo_GivesTheSignInMethods()
        {
            SignIn.Session();

            var info = SignIn.Data(SignIn.Called(cb => SignIn.Async.GetAuthenticationInfo("ben@example.test", cb)));

            // The methods must come back in this order, not merely as the same set.
            Assert.Equal(new[] { "ssosaml", "oa" }, info["AuthenticationMethods"].Values<string>());
            Assert.True((bool) info["IsSupportSSO"]);
            Assert.Equal(404, SignIn.Error(SignIn.Auth.GetAuthenticationInfo("nobody@example.test")));
        }

        [Fact]
        public void Registration_MailsACodeThatActivatesTheAccount()
        {
            SignIn.Session();
            // A fresh address on every run, so registration never meets an existing account.
            var email = $"reg-{Guid.NewGuid():N}@example.test";

            var account = (string) SignIn.Data(SignIn.Called(cb => SignIn.Async.Register(email, "Ida", "Lund", 46, cb)));
            // Account status reads 1 after registering, 2 after activation and 0 for an unknown
            // address, as the later asserts show.
            Assert.Equal("1", SignIn.Auth.GetAccountStatus(email));
            var first = SignIn.Sent(email);
            Assert.Equal(403, SignIn.Error(SignIn.Auth.RequestNewActivationCode(account, "WRONG")));
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => SignIn.Async.RequestNewActivationCode(account, SignIn.Captcha(), cb))));
            var pin = SignIn.Sent(email);
            // If the new request sent a different PIN, the first one must no longer activate. If
            // the same PIN was sent again, this check is skipped.
            if (pin != first)
                Assert.Equal(403, SignIn.Error(SignIn.Auth.ActiveChecking(email, first)));
            // ActiveChecking, called with an empty second argument, answers the pending account's
            // info. Active then sets the password using the same PIN.
            var checking = SignIn.Data(SignIn.Called(cb => SignIn.Async.ActiveChecking(email, "", pin, cb)));
            Assert.True((bool) checking["ActivateOneTime"]);
            Assert.Equal("Ida", (string) checking["Info"]["Name"]["First"]);
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => SignIn.Async.Active(email, "Ida-pass-1", pin, cb))));

            // The async GetAccountStatus passes the bare status string to its callback, not a JSON
            // answer.
            Assert.Equal("2", SignIn.Called(cb => SignIn.Async.GetAccountStatus(account, cb)));
            Assert.Equal(409, SignIn.Error(SignIn.Auth.Active(email, "again", pin)));
            // Activating again gives 409, and a password login with the new password is still
            // refused with 403.
            Assert.Equal(403, SignIn.Error(SignIn.Auth.Login(email, "Ida-pass-1")));
            Assert.Equal("0", SignIn.Auth.GetAccountStatus("nobody@example.test"));
        }

        [Fact]
        public void Devices_AreActivatedByTheMailedCodeOrLink()
        {
            SignIn.Session();

            // RegisterDevice answers the account id and mails a six-digit PIN. The wrong PIN is
            // chosen as in the OTP test.
            Assert.Equal("1001", (string) SignIn.Data(SignIn.Called(cb => SignIn.Async.RegisterDevice("ann@example.test", "Spring-2024", cb))));
            var pin = SignIn.Sent("ann@example.test");
            Assert.Equal(403, SignIn.Error(SignIn.Auth.ActiveDevice("1001", pin == "000000" ? "000001" : "000000")));
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => SignIn.Async.ActiveDevice("1001", pin, cb))));
            Assert.Equal(403, SignIn.Error(SignIn.Auth.RegisterDevice("ann@example.test", "wrong")));

            SignIn.Auth.RegisterDevice("ann@example.test", "Spring-2024");
            // A second registration mails a link. The lookbehind takes the hex token after link=,
            // and that token activates only once.
            var link = SignIn.Sent("ann@example.test", "(?<=link=)[0-9a-f]+");
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => SignIn.Async.ActiveDeviceFromLink(link, cb))));
            Assert.Equal(403, SignIn.Error(SignIn.Auth.ActiveDeviceFromLink(link)));
        }

        [Fact]
        public void SamlLogin_SignsInWithTheIdentityProvidersAnswer()
        {
            SignIn.Session();

            var answer = SignIn.Called(cb => SignIn.Async.SamlLogin("ben@example.test", "215803", "home", Application.Context, cb));

            Assert.Equal("2004", (string) SignIn.Data(answer)["Id"]);
            Assert.Equal("2004", (string) SignIn.Data(UserServiceAndroid.GetInstance().GetActiveUser())["Id"]);
            // Synchronous SamlLogin answers null both for a wrong code and for a null context.
            Assert.Null(SignIn.Auth.SamlLogin("ben@example.test", "000000", "home", Application.Context));
            Assert.Null(SignIn.Auth.SamlLogin("ben@example.test", "215803", "home", null));
        }

        [Fact]
        public void GetOAuthToken_GivesATokenForOAuthLogin()
        {
            SignIn.Session();

            var token = SignIn.Data(SignIn.Called(cb => SignIn.Async.GetOAuthToken("ben@example.test", Application.Context, cb)));

            Assert.Equal("ben@example.test", (string) token["Username"]);
            // The token from GetOAuthToken is accepted by OAuthLogin for the same user.
            Assert.Equal("2004", (string) SignIn.Data(SignIn.Auth.OAuthLogin("ben@example.test", (string) token["Token"]))["Id"]);
        }

        [Fact]
        public void Sso_ClosedByTheUser_AnswersTheCancel()
        {
            // SessionWithNoDialog makes sure that Shown finds this test's dialog and not one left
            // behind by an earlier test.
            SignIn.SessionWithNoDialog();

            // The blocking SamlLogin runs on a task because it waits for the dialog. Closing the
            // dialog answers Id -1, and the strings are compared exactly, spacing included.
            var saml = Task.Run(() => SignIn.Auth.SamlLogin("dan@example.test", "560218", null, Application.Context));
            SignIn.PressClose();
            Assert.True(saml.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("{ \"Data\":{ \"Id\":\"-1\"},\"Error\":null}", saml.Result);
            var oauth = Task.Run(() => SignIn.Auth.GetOAuthToken("dan@example.test", Application.Context));
            SignIn.PressClose();
            Assert.True(oauth.Wait(TimeSpan.FromSeconds(30)));
            // A closed OAuth dialog answers an empty Username, and both dialogs are gone at the
            // end.
            Assert.Equal("{ \"Data\":{ \"Username\":\"\"},\"Error\":null}", oauth.Result);
            Assert.Null(Dialog.Showing);
        }

        [Fact]
        public void Sso_CancelledWithTheBackKey_AnswersTheCancel()
        {
            SignIn.SessionWithNoDialog();

            var saml = Task.Run(() => SignIn.Auth.SamlLogin("dan@example.test", "560218", null, Application.Context));
            // The back key on the shown dialog cancels the same way Close does.
            SignIn.Shown().OnBackPressed();
            Assert.True(saml.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("{ \"Data\":{ \"Id\":\"-1\"},\"Error\":null}", saml.Result);
            Assert.Null(Dialog.Showing);
        }

        [Fact]
        public void Sso_AsyncCalls_HoldNotTheCallersThreadWhileTheDialogWaits()
        {
            // On a phone the caller is the UI thread, which the dialog needs while the person signs in.
            SignIn.SessionWithNoDialog();
            var saml = new Callback();
            var oauth = new Callback();

            // Each async call must return within 10 s while its dialog is still open, before
            // PressClose. The answers reach the callbacks only after closing.
            var samlCalled = Task.Run(() => SignIn.Async.SamlLogin("dan@example.test", "560218", null, Application.Context, saml)).Wait(TimeSpan.FromSeconds(10));
            SignIn.PressClose();
            var oauthCalled = Task.Run(() => SignIn.Async.GetOAuthToken("dan@example.test", Application.Context, oauth)).Wait(TimeSpan.FromSeconds(10));
            SignIn.PressClose();

            Assert.True(samlCalled && oauthCalled);
            Assert.Equal("{ \"Data\":{ \"Id\":\"-1\"},\"Error\":null}", saml.Next());
            Assert.Equal("{ \"Data\":{ \"Username\":\"\"},\"Error\":null}", oauth.Next());
        }
    }
}
