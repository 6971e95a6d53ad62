// Stand-in for the access-control server (see AccessServer.cs): registration, activation, devices and the user's profile.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class UserRoutes
{
    public static void MapUsers(this WebApplication app, ServerData data)
    {
        var devices = new List<(JObject Account, string Udid, string PinHash, string Link, bool Active)>();
        var avatars = new Dictionary<string, byte[]>();

        void SendPin(JObject account)
        {
            var pin = People.NewCode(6);
            account["P_I_N_HASH"] = People.Hash(pin);
            Outbox.Send((string) account["EMAIL"], $"Your activation code is {pin}.");
        }

        app.MapPost("/api/accounts", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var email = (string) body["EMAIL"];
                if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                    return Answer.Error(StatusCodes.Status400BadRequest, "An e-mail address is required.");
                if (People.Account(data, email) != null)
                    return Answer.Error(StatusCodes.Status409Conflict, $"An account is known as '{email}'.");
                var account = new JObject {
                    ["ACCOUNT_KEY"] = People.Accounts(data).Max(a => (long) a["ACCOUNT_KEY"]) + 1,
                    ["USERNAME"] = email, ["EMAIL"] = email, ["COUNTRY_KEY"] = body["COUNTRY_KEY"], ["NAME"] = body["NAME"],
                    ["STATUS"] = "PENDING", ["AUTHENTICATION_METHODS"] = new JArray("em"),
                };
                ((JArray) data.Records["ACCOUNTS"]).Add(account);
                SendPin(account);
                return Answer.Ok(new JObject { ["ACCOUNT_KEY"] = account["ACCOUNT_KEY"] });
            }
        });

        app.MapPost("/api/accounts/checking", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var account = People.Account(data, (string) body["USERNAME"]);
                if (account == null)
                    return People.Unknown((string) body["USERNAME"]);
                if ((string) account["P_I_N_HASH"] != People.Hash((string) body["P_I_N"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The PIN is wrong.");
                var user = People.Users(data).FirstOrDefault(u => (string) u["ACCOUNT_KEY"] == (string) account["ACCOUNT_KEY"]);
                return Answer.Ok(new JObject {
                    ["USERNAME"] = account["USERNAME"],
                    ["AUTHENTICATION_METHODS"] = account["AUTHENTICATION_METHODS"],
                    ["ACTIVATE_ONE_TIME"] = (string) account["STATUS"] != "ACTIVE",
                    ["SSO_IS_SUPPORT"] = People.Uses(account, "ssosaml"),
                    ["INFO"] = new JObject { ["EMAIL"] = account["EMAIL"], ["PHONE"] = account["PHONE"], ["NAME"] = account["NAME"], ["COUNTRY_KEY"] = account["COUNTRY_KEY"], ["COMPANY_KEY"] = user?["COMPANY_KEY"] },
                });
            }
        });

        app.MapPost("/api/accounts/activation", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var account = People.Account(data, (string) body["USERNAME"]);
                if (account == null)
                    return People.Unknown((string) body["USERNAME"]);
                if ((string) account["STATUS"] == "ACTIVE")
                    return Answer.Error(StatusCodes.Status409Conflict, "The account is active already.");
                if ((string) account["P_I_N_HASH"] != People.Hash((string) body["P_I_N"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The PIN is wrong.");
                if (string.IsNullOrEmpty((string) body["PASSWORD"]))
                    return Answer.Error(StatusCodes.Status400BadRequest, "A password is required.");
                account["PASSWORD_HASH"] = People.Hash((string) body["PASSWORD"]);
                account["STATUS"] = "ACTIVE";
                return Answer.Ok(true);
            }
        });

        app.MapPost("/api/accounts/activation/code", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                if (!People.Solved(data, request, (string) body["CAPTCHA_CODE"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The captcha is wrong.");
                var account = People.Account(data, (string) body["ACCOUNT_KEY"]);
                if (account == null)
                    return People.Unknown((string) body["ACCOUNT_KEY"]);
                SendPin(account);
                return Answer.Ok(true);
            }
        });

        app.MapPost("/api/accounts/status", (HttpRequest request) => {
            lock (data)
                return Answer.Ok(new JObject { ["STATUS"] = People.Account(data, (string) Answer.Body(request)["USERNAME"])?["STATUS"] ?? "NONE" });
        });

        app.MapPost("/api/devices", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var account = People.Account(data, (string) body["USERNAME"]);
                if (account == null)
                    return People.Unknown((string) body["USERNAME"]);
                if (body["PASSWORD"]?.Type != JTokenType.String || (string) account["PASSWORD_HASH"] != People.Hash((string) body["PASSWORD"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The password is wrong.");
                var pin = People.NewCode(6);
                var link = People.NewToken();
                devices.RemoveAll(d => d.Account == account && d.Udid == (string) body["UDID"]);
                devices.Add((account, (string) body["UDID"], People.Hash(pin), link, false));
                Outbox.Send((string) account["EMAIL"], $"Your device code is {pin}. Or open {request.Scheme}://{request.Host}/activate?link={link}");
                return Answer.Ok(new JObject { ["ACCOUNT_KEY"] = account["ACCOUNT_KEY"] });
            }
        });

        app.MapPost("/api/devices/activation", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var link = (string) body["LINK"];
                int i = devices.FindIndex(d => !d.Active && (link != null ? d.Link == link
                    : (string) d.Account["ACCOUNT_KEY"] == (string) body["ACCOUNT_KEY"] && d.Udid == (string) body["UDID"] && d.PinHash == People.Hash((string) body["P_I_N"])));
                if (i < 0)
                    return Answer.Error(StatusCodes.Status403Forbidden, "No device waits for this code.");
                devices[i] = devices[i] with { Active = true };
                return Answer.Ok(true);
            }
        });

        app.MapGet("/api/users/me", (HttpRequest request) => {
            lock (data) {
                var user = People.SignedIn(data, request);
                return user == null ? People.NotSignedIn(data, request) : Answer.Ok(People.UserJson(data, user));
            }
        });

        app.MapPut("/api/users/password", (HttpRequest request) => {
            lock (data) {
                var body = Answer.Body(request);
                var user = People.SignedIn(data, request);
                if (user == null)
                    return People.NotSignedIn(data, request);
                var account = People.Account(data, (string) user["ACCOUNT_KEY"]);
                if (People.Account(data, (string) body["USERNAME"]) != account)
                    return Answer.Error(StatusCodes.Status403Forbidden, "The account is not the one signed in.");
                if (body["PASSWORD"]?.Type != JTokenType.String || (string) account["PASSWORD_HASH"] != People.Hash((string) body["PASSWORD"]))
                    return Answer.Error(StatusCodes.Status403Forbidden, "The password is wrong.");
                if (string.IsNullOrEmpty((string) body["NEW_PASSWORD"]))
                    return Answer.Error(StatusCodes.Status400BadRequest, "A new password is required.");
                account["PASSWORD_HASH"] = People.Hash((string) body["NEW_PASSWORD"]);
                return Answer.Ok(true);
            }
        });

        // A reset mails a new password and ends every sign-in of the account.
        app.MapPost("/api/users/password/reset", (HttpRequest request) => {
            lock (data) {
                var name = (string) Answer.Body(request)["USERNAME"];
                var account = People.Account(data, name);
                if (account == null)
                    return People.Unknown(name);
                var password = People.NewToken()[..10];
                account["PASSWORD_HASH"] = People.Hash(password);
                Outbox.Send((string) account["EMAIL"], $"Your new password is {password}.");
                var users = People.Users(data).Where(u => (string) u["ACCOUNT_KEY"] == (string) account["ACCOUNT_KEY"]).Select(u => (string) u["USER_KEY"]).ToList();
                foreach (var session in data.Sessions.Values.Where(s => users.Contains((string) s["USER_KEY"])))
                    session.Remove("USER_KEY");
                return Answer.Ok(true);
            }
        });

        app.MapPut("/api/users/{id}/avatar", (string id, HttpRequest request) => {
            lock (data) {
                var user = People.SignedIn(data, request);
                if (user == null)
                    return People.NotSignedIn(data, request);
                if ((string) user["USER_KEY"] != id)
                    return Answer.Error(StatusCodes.Status403Forbidden, "Only the signed-in user's avatar can be changed.");
                avatars[id] = Convert.FromBase64String((string) Answer.Body(request)["AVATAR"] ?? "");
                user["AVATAR_U_R_L"] = $"api/users/{id}/avatar";
                return Answer.Ok(People.UserJson(data, user));
            }
        });

        app.MapGet("/api/users/{id}/avatar", (string id) => {
            lock (data)
                return avatars.TryGetValue(id, out var image) ? Results.Bytes(image, "image/png") : Answer.Error(StatusCodes.Status404NotFound, "The user has no avatar.");
        });
    }
}
