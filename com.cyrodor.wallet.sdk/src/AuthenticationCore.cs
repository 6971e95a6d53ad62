/*
 * Runs each AuthenticationService call on a thread-pool task and hands its JSON string result to
 * the caller's callback, so every method returns at once without waiting for the server. All
 * methods go through Run and share one instance and one service. Nothing orders the calls: two
 * requests started together may answer in either order. onResult runs on a pool thread, so a
 * caller that touches UI must switch threads itself.
 */
using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The sign-in core for the async wrapper: each call runs off the caller's thread and answers through its callback.</summary>
internal class AuthenticationCore
{
    /// <summary>
    /// Built once, when the type is first used; Instance() always returns this same object.
    /// </summary>
    static readonly AuthenticationCore instance = new AuthenticationCore();

    public static AuthenticationCore Instance() => instance;

    /// <summary>
    /// The service call and the callback run one after the other in the same task; if the call
    /// throws, onResult is not called and the exception stays in the discarded task.
    /// </summary>
    static void Run(Func<AuthenticationService, string> call, Action<string> onResult) => Task.Run(() => onResult(call(AuthenticationService.Instance)));

    public void Login(string username, string password, Action<string> onResult) => Run(a => a.Login(username, password), onResult);

    public void GoogleLogin(string email, string idToken, Action<string> onResult) => Run(a => a.GoogleLogin(email, idToken), onResult);

    public void OAuthLogin(string email, string idToken, Action<string> onResult) => Run(a => a.OAuthLogin(email, idToken), onResult);

    public void OTPLogin(string phoneNumber, string code, Action<string> onResult) => Run(a => a.OTPLogin(phoneNumber, code), onResult);

    /// <summary>
    /// This overload sends no captcha; the service posts it as a null CAPTCHA_CODE.
    /// </summary>
    public void RequestOTP(string phoneNumber, Action<string> onResult) => Run(a => a.RequestOTP(phoneNumber), onResult);

    public void RequestOTP(string phoneNumber, string captchaCode, Action<string> onResult) => Run(a => a.RequestOTP(phoneNumber, captchaCode), onResult);

    public void RequestNewActivationCode(string accountId, string captchaCode, Action<string> onResult) => Run(a => a.RequestNewActivationCode(accountId, captchaCode), onResult);

    public void LoginToOrganization(string accountId, string organizationId, Action<string> onResult) => Run(a => a.LoginToOrganization(accountId, organizationId), onResult);

    public void Register(string email, string firstName, string lastName, long countryCode, Action<string> onResult) => Run(a => a.Register(email, firstName, lastName, countryCode), onResult);

    public void ActiveChecking(string phoneEmail, string pin, Action<string> onResult) => Run(a => a.ActiveChecking(phoneEmail, pin), onResult);

    public void Active(string phoneEmail, string password, string pin, Action<string> onResult) => Run(a => a.Active(phoneEmail, password, pin), onResult);

    public void RegisterDevice(string phoneEmail, string password, Action<string> onResult) => Run(a => a.RegisterDevice(phoneEmail, password), onResult);

    public void ActiveDevice(string accountId, string pin, Action<string> onResult) => Run(a => a.ActiveDevice(accountId, pin), onResult);

    /// <summary>
    /// Posts only the link's data, without this device's UDID, to the same endpoint as
    /// ActiveDevice.
    /// </summary>
    public void ActiveDeviceFromLink(string linkData, Action<string> onResult) => Run(a => a.ActiveDeviceFromLink(linkData), onResult);

    public void GetAccountStatus(string userIdentifier, Action<string> onResult) => Run(a => a.GetAccountStatus(userIdentifier), onResult);

    public void GetAuthenticationInfo(string username, Action<string> onResult) => Run(a => a.GetAuthenticationInfo(username), onResult);

    public void RequestMakeCallOTP(string phoneNumber, string captchaCode, Action<string> onResult) => Run(a => a.RequestMakeCallOTP(phoneNumber, captchaCode), onResult);

    public void GetCallStatus(string phoneNumber, Action<string> onResult) => Run(a => a.GetCallStatus(phoneNumber), onResult);

    public void RefreshCaptcha(string username, Action<string> onResult) => Run(a => a.RefreshCaptcha(username), onResult);
}
