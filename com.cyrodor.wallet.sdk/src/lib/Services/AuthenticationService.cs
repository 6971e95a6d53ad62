/*
 * Builds each sign-in, one-time-code, registration and activation request as a JSON body, posts it
 * through Server.Send and returns the answer as an envelope JSON string. Four helpers shape the
 * answers. SignedIn hands a successful sign-in's Data to UserSideWallet, Read<T> parses Data into
 * a model and reserializes it, and AccountId keeps only the account id; the remaining methods
 * return the server envelope as it is. Every error envelope, whether it comes from the server or
 * from Server itself, passes through unchanged. Calls block until the server answers, and the
 * async wrappers run them on pool tasks.
 */
using System;
using System.Net.Http;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using Net.Cyrodor.Wallet.Sdk;
using Newtonsoft.Json.Linq;
using Credential = com.cyrodor.Access.Models.Credential;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// Sign-in, one-time codes, captchas, registration and activation, and the browser SSO, with the
    /// server. The user of a sign-in becomes the wallet's active user.
    /// </summary>
    public class AuthenticationService
    {
        public static AuthenticationService Instance { get; } = new AuthenticationService();

        public string Login(string username, string password) => SignIn(() => new BasicCredential(username, password));

        public string GoogleLogin(string email, string idToken) => SignIn(() => new GoogleCredential(email, null, idToken, null, 0, null));

        public string OTPLogin(string phoneNumber, string code) => SignIn(() => new OTPCredential(phoneNumber, code));

        public string OAuthLogin(string email, string idToken) => SignIn(() => new OAuthCredential(email, idToken));

        /// <summary>The server tells the kind of credential by its API user name (a phone, or a ":g+:"/":oa:" suffix).</summary>
        string SignIn(Func<Credential> make)
        {
            Credential credential;
            try {
                // The credential is made inside the try, so its own argument checks become an
                // InvalidParameter envelope and no request is sent.
                credential = make();
            } catch (ArgumentException e) {
                return Server.Fail(SWDKErrorCode.InvalidParameter, e.Message).toJson();
            }
            // Every kind of credential posts to the same login path; only the user name and
            // password that the credential derives differ.
            return SignedIn(Server.Send(HttpMethod.Post, "api/auth/login", new JObject { ["USERNAME"] = credential.ApiUserName, ["PASSWORD"] = credential.ApiPassword }));
        }

        /// <summary>
        /// On success, the wallet's SignedIn builds the returned string from Data. On error, the
        /// envelope is returned and the wallet is not touched.
        /// </summary>
        static string SignedIn(DataBody answer) => answer.Error == null ? UserSideWallet.getInstance().SignedIn((JObject) answer.Data) : answer.toJson();

        /// <summary>The answer's Data read into the model, handed on as the model's JSON.</summary>
        static string Read<T>(DataBody answer) where T : Base, new()
        {
            if (answer.Error != null)
                return answer.toJson();
            // Reserializing through JObject.FromObject gives the JSON that the model serializes
            // to, so its names follow the model and not the server's fields.
            return new DataBody { Data = JObject.FromObject(Server.Read<T>(answer.Data as JToken)) }.toJson();
        }

        static string AccountId(DataBody answer)
            => answer.Error == null ? new DataBody { Data = new Account((JObject) answer.Data).ID.ToString() }.toJson() : answer.toJson();

        static DataBody Post(string path, JObject body) => Server.Send(HttpMethod.Post, path, body);

        public string LoginToOrganization(string accountId, string organizationId)
            => SignedIn(Post("api/auth/organization", new JObject { ["ACCOUNT_KEY"] = accountId, ["COMPANY_KEY"] = organizationId }));

        public string GetAuthenticationInfo(string username) => Read<ActivationCheckingResult>(Post("api/auth/info", new JObject { ["USERNAME"] = username }));

        /// <summary>
        /// Same request as the overload below, with CAPTCHA_CODE sent as JSON null.
        /// </summary>
        public string RequestOTP(string phoneNumber) => RequestOTP(phoneNumber, null);

        public string RequestOTP(string phoneNumber, string captchaCode)
            => Post("api/auth/otp", new JObject { ["PHONE"] = phoneNumber, ["CAPTCHA_CODE"] = captchaCode }).toJson();

        public string RequestMakeCallOTP(string phoneNumber, string captchaCode)
            => Read<RequestCallResult>(Post("api/auth/otp/call", new JObject { ["PHONE"] = phoneNumber, ["CAPTCHA_CODE"] = captchaCode }));

        public string GetCallStatus(string phoneNumber) => Read<RequestCallResult>(Post("api/auth/otp/call/status", new JObject { ["PHONE"] = phoneNumber }));

        public string RefreshCaptcha(string username) => Read<Captcha>(Post("api/auth/captcha", new JObject { ["USERNAME"] = username }));

        /// <summary>
        /// The middle name is left null, and the User model's ToPost builds the body.
        /// </summary>
        public string Register(string email, string firstName, string lastName, long countryCode)
            => AccountId(Post("api/accounts", new User { Email = email, FullName = new FullName(firstName, null, lastName), CountryID = countryCode }.ToPost()));

        public string ActiveChecking(string phoneEmail, string pin)
            => Read<ActivationCheckingResult>(Post("api/accounts/checking", new JObject { ["USERNAME"] = phoneEmail, ["P_I_N"] = pin }));

        public string Active(string phoneEmail, string password, string pin)
            => Post("api/accounts/activation", new JObject { ["USERNAME"] = phoneEmail, ["PASSWORD"] = password, ["P_I_N"] = pin }).toJson();

        public string RequestNewActivationCode(string accountId, string captchaCode)
            => Post("api/accounts/activation/code", new JObject { ["ACCOUNT_KEY"] = accountId, ["CAPTCHA_CODE"] = captchaCode }).toJson();

        public string GetAccountStatus(string userIdentifier)
        {
            var answer = Post("api/accounts/status", new JObject { ["USERNAME"] = userIdentifier });
            if (answer.Error != null)
                return answer.toJson();
            // For example, STATUS "PENDING" gives the NotActivated code string. A missing STATUS
            // reads as null and, like any unknown value, gives NotExisted. Unlike the other
            // methods, success here returns a code string, not a Data envelope.
            switch ((string) ((JObject) answer.Data)["STATUS"]) {
                case "ACTIVE":
                    return AccountStatus.Activated.ToCodeString();
                case "PENDING":
                    return AccountStatus.NotActivated.ToCodeString();
                default:
                    return AccountStatus.NotExisted.ToCodeString();
            }
        }

        public string RegisterDevice(string phoneEmail, string password)
            => AccountId(Post("api/devices", new JObject { ["USERNAME"] = phoneEmail, ["PASSWORD"] = password, ["UDID"] = SessionService.Instance.GetUDID() }));

        public string ActiveDevice(string accountId, string pin)
            => Post("api/devices/activation", new JObject { ["ACCOUNT_KEY"] = accountId, ["P_I_N"] = pin, ["UDID"] = SessionService.Instance.GetUDID() }).toJson();

        /// <summary>The link of the device's activation mail names the device and its code.</summary>
        public string ActiveDeviceFromLink(string linkData) => Post("api/devices/activation", new JObject { ["LINK"] = linkData }).toJson();

        /// <summary>Data is the address of the identity provider's sign-in page.</summary>
        public string SamlLogin(string username, string pin, string relayState)
            => Post("api/auth/saml", new JObject { ["USERNAME"] = username, ["P_I_N"] = pin, ["RELAY_STATE"] = relayState }).toJson();

        /// <summary>
        /// A successful callback signs in like Login, so the answer's user becomes the active one.
        /// </summary>
        public string SamlLoginCallback(string providerData) => SignedIn(Post("api/auth/saml/callback", new JObject { ["SAML_RESPONSE"] = providerData }));

        /// <summary>Data is the address of the provider's consent page.</summary>
        public string GetOAuthToken(string username) => Post("api/auth/oauth", new JObject { ["USERNAME"] = username }).toJson();

        /// <summary>Trades the provider's code for the token that oAuthLogin takes.</summary>
        public string GetOAuthTokenCallback(string username, string providerData)
        {
            var answer = Post("api/auth/oauth/token", new JObject { ["USERNAME"] = username, ["CODE"] = providerData });
            // Success is reshaped to Username and the server's TOKEN, the pair that OAuthLogin
            // takes as email and idToken.
            return answer.Error != null ? answer.toJson() : new DataBody { Data = new JObject { ["Username"] = username, ["Token"] = ((JObject) answer.Data)["TOKEN"] } }.toJson();
        }
    }
}
