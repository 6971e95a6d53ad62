// Stand-in for the access-control server (see AccessServer.cs): sign-in: logins, OTP codes, captchas, calls and SSO.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

/// <summary>What the server sends people (SMS, e-mail, voice calls), oldest first.</summary>
public static class Outbox
{
    static readonly List<(string To, string Text)> sent = new();

    public static void Send(string to, string text)
    {
        lock (sent)
            sent.Add((to, text));
    }

    /// <summary>The text last sent to the phone or address, or null.</summary>
    public static string Last(string to)
    {
        lock (sent)
            return sent.LastOrDefault(m => m.To == to).Text;
    }
}

/// <summary>Accounts (sign-in names and secrets) and their users (one per organization), and who is signed in.</summary>
static class People
{
    public static string Hash(string secret) => secret == null ? null : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(secret))).ToLowerInvariant();

    public static string NewCode(int digits) => RandomNumberGenerator.GetInt32((int) Math.Pow(10, digits)).ToString("D" + digits);

    public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    public static IEnumerable<JObject> Accounts(ServerData data) => data.Records["ACCOUNTS"].Children<JObject>();

    public static IEnumerable<JObject> Users(ServerData data) => data.Records["USERS"].Children<JObject>();

    /// <summary>The account with this user name, e-mail address, phone number or key.</summary>
    public static JObject Account(ServerData data, string name) => name == null ? null : Accounts(data).FirstOrDefault(a =>
        new[] { "USERNAME", "EMAIL", "PHONE", "ACCOUNT_KEY" }.Any(k => string.Equals((string) a[k], name, StringComparison.OrdinalIgnoreCase)));

    public static bool Uses(JObject account, string method) => account["AUTHENTICATION_METHODS"].Values<string>().Contains(method);

    /// <summary>The user as the server sends it: the user's record with its account's names.</summary>
    public static JObject UserJson(ServerData data, JObject user)
    {
        var account = Account(data, (string) user["ACCOUNT_KEY"]);
        var json = (JObject) user.DeepClone();
        foreach (var key in new[] { "USERNAME", "EMAIL", "PHONE", "NAME", "COUNTRY_KEY" })
            json[key] = account[key];
        return json;
    }

    /// <summary>The session's user from now on; the account's first accepted user when no organization is named.</summary>
    public static IResult SignIn(ServerData data, JObject session, JObject account, string organization = null)
    {
        if ((string) account["STATUS"] != "ACTIVE")
            return Answer.Error(StatusCodes.Status403Forbidden, "The account is not activated.");
        var user = Users(data).FirstOrDefault(u => (string) u["ACCOUNT_KEY"] == (string) account["ACCOUNT_KEY"]
            && (string) u["USER_STATUS"] == "ACCEPTED" && (organization == null || (string) u["COMPANY_KEY"] == organization));
        if (user == null)
            return Answer.Error(StatusCodes.Status403Forbidden, "The account is not a member of the organization.");
        session["USER_KEY"] = user["USER_KEY"];
        return Answer.Ok(UserJson(data, user));
    }

    /// <summary>The user signed in on the request's session, or null.</summary>
    public static JObject SignedIn(ServerData data, HttpRequest request)
    {
        var key = (string) data.Session(request)?["USER_KEY"];
        return key == null ? null : Users(data).FirstOrDefault(u => (string) u["USER_KEY"] == key);
    }

    /// <summary>Why the request has no user: its session is gone (401), or no one is signed in on it (403).</summary>
    public static IResult NotSignedIn(ServerData data, HttpRequest request) => data.Session(request) == null
        ? Answer.Error(StatusCodes.Status401Unauthorized, "The session is not open.")
        : Answer.Error(StatusCodes.Status403Forbidden, "No user is signed in.");

    public static IResult Unknown(string name) => Answer.Error(StatusCodes.Status404NotFound, $"No account is known as '{name}'.");

    /// <summary>Whether the code is the captcha last shown on the session; a captcha is good for one try.</summary>
    public static bool Solved(ServerData data, HttpRequest request, string code)
    {
        var session = data.Session(request);
        var hash = (string) session?["CAPTCHA_HASH"];
        session?.Remove("CAPTCHA_HASH");
        return hash != null && hash == Hash(code?.ToUpperInvariant());
    }
}

public static class AuthRoutes
{
    const long CodeMinutes = 10, CallBlockSeconds = 60, CallRingingSeconds = 5;

    public static void MapAuth(this WebApplication app, ServerData data)
    {
        var codes = new Dictionary<string, (string Hash, DateTimeOffset Expires)>();
        var calls = new Dictionary<string, (string Sid, DateTimeOffset Made)>();
        var tickets = new Dictionary<string, (string Kind, JObject Account, string Answer)>();

        void SendCode(string phone, string how)
        {
            var code = People.NewCode(6);
            codes[phone] = (People.Hash(code), DateTimeOffset.UtcNow.AddMinutes(CodeMinutes));
            Outbox.Send(phone, $"{how}: your sign-in code is {code}.");
        }

        app.MapPost("/api/auth/login", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var session = data.Session(request);
                if (session == null)
                    return Answer.Error(StatusCodes.Status401Unauthorized, "The session is not open.");
                string name = (string) body["USERNAME"], secret = (string) body["PASSWORD"];
                foreach (var (suffix, check) in new (string, Func<JObject, bool>)[] {
                    (":g+:", a => People.Uses(a, "g+") && (string) a["GOOGLE_ID_TOKEN_HASH"] == People.Hash(secret)),
                    (":oa:", a => People.Uses(a, "oa") && a["OAUTH_TOKEN_HASHES"].Values<string>().Contains(People.Hash(secret))),
                })
                    if (name?.EndsWith(suffix) == true) {
                        var provider = People.Account(data, name[..^suffix.Length]);
                        return provider == null ? People.Unknown(name[..^suffix.Length])
                            : check(provider) ? People.SignIn(data, session, provider)
                            : Answer.Error(StatusCodes.Status403Forbidden, "The token is not valid for the account.");
                    }
                var account = People.Account(data, name);
                if (account == null)
                    return People.Unknown(name);
                if ((string) account["PHONE"] == name) {
                    if (!codes.TryGetValue(name, out var code) || code.Expires < DateTimeOffset.UtcNow || code.Hash != People.Hash(secret))
                        return Answer.Error(StatusCodes.Status403Forbidden, "The code is wrong or has expired.");
                    codes.Remove(name);
                } else if ((string) account["PASSWORD_HASH"] != People.Hash(secret) || secret == null)
                    return Answer.Error(StatusCodes.Status403Forbidden, "The password is wrong.");
                return People.SignIn(data, session, account);
            }
        });

        app.MapPost("/api/auth/organization", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var user = People.SignedIn(data, request);
                if (user == null)
                    return People.NotSignedIn(data, request);
                if ((string) user["ACCOUNT_KEY"] != (string) body["ACCOUNT_KEY"])
                    return Answer.Error(StatusCodes.Status403Forbidden, "The account is not the one signed in.");
                return People.SignIn(data, data.Session(request), People.Account(data, (string) user["ACCOUNT_KEY"]), (string) body["COMPANY_KEY"]);
            }
        });

        app.MapPost("/api/auth/info", (HttpRequest request) => {
            lock (data) {
                var name = (string) Answer.Body(request)["USERNAME"];
                var account = People.Account(data, name);
                return account == null ? People.Unknown(name) : Answer.Ok(new JObject {
                    ["USERNAME"] = account["USERNAME"],
                    ["AUTHENTICATION_METHODS"] = account["AUTHENTICATION_METHODS"],
                    ["SSO_IS_SUPPORT"] = People.Uses(account, "ssosaml"),
                });
            }
        });

        app.MapPost("/api/auth/captcha", (HttpRequest request) => {
            lock (data) {
                var session = data.Session(request);
                if (session == null)
                    return Answer.Error(StatusCodes.Status401Unauthorized, "The session is not open.");
                var code = People.NewToken()[..5].ToUpperInvariant();
                session["CAPTCHA_HASH"] = People.Hash(code);
                var image = $"<svg xmlns='http://www.w3.org/2000/svg' width='120' height='40'><text x='12' y='28' font-size='24'>{code}</text></svg>";
                return Answer.Ok(new JObject { ["CAPTCHA"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(image)), ["CAPTCHA_KEY"] = RandomNumberGenerator.GetInt32(int.MaxValue) });
            }
        });

        app.MapPost("/api/auth/otp", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var phone = (string) body["PHONE"];
                if (People.Accounts(data).All(a => (string) a["PHONE"] != phone))
                    return People.Unknown(phone);
                if (body["CAPTCHA_CODE"]?.Type == JTokenType.String && !People.Solved(data, request, (string) body["CAPTCHA_CODE"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The captcha is wrong.");
                SendCode(phone, "SMS");
                return Answer.Ok(true);
            }
        });

        app.MapPost("/api/auth/otp/call", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var phone = (string) body["PHONE"];
                if (People.Accounts(data).All(a => (string) a["PHONE"] != phone))
                    return People.Unknown(phone);
                if (!People.Solved(data, request, (string) body["CAPTCHA_CODE"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The captcha is wrong.");
                var wait = calls.TryGetValue(phone, out var last) ? CallBlockSeconds - (long) (DateTimeOffset.UtcNow - last.Made).TotalSeconds : 0;
                if (wait > 0)
                    return Answer.Error(StatusCodes.Status409Conflict, $"Another call can be asked for in {wait} s.");
                calls[phone] = (People.NewToken(), DateTimeOffset.UtcNow);
                SendCode(phone, "Call");
                return Answer.Ok(new JObject { ["SID"] = calls[phone].Sid, ["STATUS"] = "ringing", ["TIME_BLOCK"] = CallBlockSeconds });
            }
        });

        app.MapPost("/api/auth/otp/call/status", (HttpRequest request) => {
            lock (data) {
                var phone = (string) Answer.Body(request)["PHONE"];
                if (!calls.TryGetValue(phone ?? "", out var call))
                    return Answer.Error(StatusCodes.Status404NotFound, $"No call was made to '{phone}'.");
                var seconds = (long) (DateTimeOffset.UtcNow - call.Made).TotalSeconds;
                return Answer.Ok(new JObject { ["SID"] = call.Sid, ["STATUS"] = seconds < CallRingingSeconds ? "ringing" : "completed", ["TIME_BLOCK"] = Math.Max(0, CallBlockSeconds - seconds) });
            }
        });

        // Browser SSO: the start gives the identity provider's page, which hands the app a one-time answer.
        IResult Start(HttpRequest request, string kind, string method, string pin)
        {
            var body = Answer.Body(request);
            var account = People.Account(data, (string) body["USERNAME"]);
            if (account == null)
                return People.Unknown((string) body["USERNAME"]);
            if (!People.Uses(account, method))
                return Answer.Error(StatusCodes.Status403Forbidden, $"The account does not sign in with '{method}'.");
            if (pin != null && (string) account["P_I_N_HASH"] != People.Hash((string) body[pin]))
                return Answer.Error(StatusCodes.Status403Forbidden, "The PIN is wrong.");
            var ticket = People.NewToken();
            tickets[ticket] = (kind, account, People.NewToken());
            return Answer.Ok($"{request.Scheme}://{request.Host}/api/sso/{ticket}");
        }

        (string Kind, JObject Account, string Answer)? Redeem(string kind, string answer, string username)
        {
            var found = tickets.FirstOrDefault(t => t.Value.Kind == kind && t.Value.Answer == answer && (username == null || People.Account(data, username) == t.Value.Account));
            return found.Key != null && tickets.Remove(found.Key) ? found.Value : null;
        }

        app.MapPost("/api/auth/saml", (HttpRequest request) => { lock (data) return Start(request, "authenSaml", "ssosaml", "P_I_N"); });

        app.MapPost("/api/auth/oauth", (HttpRequest request) => { lock (data) return Start(request, "authenOAuth", "oa", null); });

        app.MapGet("/api/sso/{ticket}", (string ticket) => {
            lock (data) {
                if (!tickets.TryGetValue(ticket, out var t))
                    return Results.Content("<html><body>This sign-in has ended.</body></html>", "text/html", statusCode: StatusCodes.Status404NotFound);
                return Results.Content((bool?) t.Account["IDP_SIGNED_IN"] == true
                    ? $"<html><body>Signed in as {t.Account["USERNAME"]}.<script>{t.Kind}('{t.Answer}');</script></body></html>"
                    : "<html><body><form>User name <input name='u'/> Password <input name='p' type='password'/> <button>Sign in</button></form></body></html>", "text/html");
            }
        });

        app.MapPost("/api/auth/saml/callback", (HttpRequest request) => {
            lock (data) {
                var session = data.Session(request);
                if (session == null)
                    return Answer.Error(StatusCodes.Status401Unauthorized, "The session is not open.");
                var ticket = Redeem("authenSaml", (string) Answer.Body(request)["SAML_RESPONSE"], null);
                return ticket == null ? Answer.Error(StatusCodes.Status403Forbidden, "The SAML response is not valid.") : People.SignIn(data, session, ticket.Value.Account);
            }
        });

        app.MapPost("/api/auth/oauth/token", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var ticket = Redeem("authenOAuth", (string) body["CODE"], (string) body["USERNAME"]);
                if (ticket == null)
                    return Answer.Error(StatusCodes.Status403Forbidden, "The code is not valid for the account.");
                var token = People.NewToken();
                ((JArray) (ticket.Value.Account["OAUTH_TOKEN_HASHES"] ??= new JArray())).Add(People.Hash(token));
                return Answer.Ok(new JObject { ["TOKEN"] = token });
            }
        });
    }
}
