using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The sign-in core for the async wrapper: each call runs off the caller's thread and answers through its callback.</summary>
internal class rl
{
    static readonly rl instance = new rl();

    public static rl j() => instance;

    static void Run(Func<AuthenticationService, string> call, Action<string> onResult) => Task.Run(() => onResult(call(AuthenticationService.Instance)));

    public void j(string username, string password, Action<string> onResult) => Run(a => a.Login(username, password), onResult);

    public void k(string email, string idToken, Action<string> onResult) => Run(a => a.GoogleLogin(email, idToken), onResult);

    public void l(string email, string idToken, Action<string> onResult) => Run(a => a.OAuthLogin(email, idToken), onResult);

    public void o(string phoneNumber, string code, Action<string> onResult) => Run(a => a.OTPLogin(phoneNumber, code), onResult);

    public void j(string phoneNumber, Action<string> onResult) => Run(a => a.RequestOTP(phoneNumber), onResult);

    public void m(string phoneNumber, string captchaCode, Action<string> onResult) => Run(a => a.RequestOTP(phoneNumber, captchaCode), onResult);

    public void n(string accountId, string captchaCode, Action<string> onResult) => Run(a => a.RequestNewActivationCode(accountId, captchaCode), onResult);

    public void p(string accountId, string organizationId, Action<string> onResult) => Run(a => a.LoginToOrganization(accountId, organizationId), onResult);

    public void j(string email, string firstName, string lastName, long countryCode, Action<string> onResult) => Run(a => a.Register(email, firstName, lastName, countryCode), onResult);

    public void q(string phoneEmail, string pin, Action<string> onResult) => Run(a => a.ActiveChecking(phoneEmail, pin), onResult);

    public void j(string phoneEmail, string password, string pin, Action<string> onResult) => Run(a => a.Active(phoneEmail, password, pin), onResult);

    public void s(string phoneEmail, string password, Action<string> onResult) => Run(a => a.RegisterDevice(phoneEmail, password), onResult);

    public void t(string accountId, string pin, Action<string> onResult) => Run(a => a.ActiveDevice(accountId, pin), onResult);

    public void l(string linkData, Action<string> onResult) => Run(a => a.ActiveDeviceFromLink(linkData), onResult);

    public void n(string userIdentifier, Action<string> onResult) => Run(a => a.GetAccountStatus(userIdentifier), onResult);

    public void o(string username, Action<string> onResult) => Run(a => a.GetAuthenticationInfo(username), onResult);

    public void u(string phoneNumber, string captchaCode, Action<string> onResult) => Run(a => a.RequestMakeCallOTP(phoneNumber, captchaCode), onResult);

    public void r(string phoneNumber, Action<string> onResult) => Run(a => a.GetCallStatus(phoneNumber), onResult);

    public void k(string username, Action<string> onResult) => Run(a => a.RefreshCaptcha(username), onResult);
}
