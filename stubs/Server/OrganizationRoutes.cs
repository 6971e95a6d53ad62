// Stand-in for the access-control server (see AccessServer.cs): organizations, invitations and logos.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class OrganizationRoutes
{
    public static void MapOrganizations(this WebApplication app, ServerData data)
    {
        JObject Organization(string key) => data.Records["ORGANIZATIONS"].Children<JObject>().FirstOrDefault(o => (string) o["COMPANY_KEY"] == key);

        // The organization as the server sends it to a member: without the logo, which has its own address.
        JObject Json(JObject user)
        {
            var json = (JObject) Organization((string) user["COMPANY_KEY"]).DeepClone();
            if (json.Remove("LOGO"))
                json["LOGO_U_R_L"] = $"api/organizations/{json["COMPANY_KEY"]}/logo";
            json["USER_STATUS"] = user["USER_STATUS"];
            return json;
        }

        // The signed-in account's users, or why there are none to see.
        IResult Members(HttpRequest request, string account, Func<JObject[], IResult> answer)
        {
            var user = People.SignedIn(data, request);
            if (user == null)
                return People.NotSignedIn(data, request);
            if ((string) user["ACCOUNT_KEY"] != account)
                return Answer.Error(StatusCodes.Status403Forbidden, "The account is not the one signed in.");
            return answer(People.Users(data).Where(u => (string) u["ACCOUNT_KEY"] == account).ToArray());
        }

        app.MapGet("/api/accounts/{id}/organizations", (string id, HttpRequest request) => {
            lock (data)
                return Members(request, id, users => Answer.Ok(new JArray(users.Select(Json))));
        });

        app.MapPut("/api/accounts/{id}/organizations/{organization}", (string id, string organization, HttpRequest request) => {
            lock (data) {
                var status = (string) Answer.Body(request)["USER_STATUS"];
                return Members(request, id, users => {
                    var user = users.FirstOrDefault(u => (string) u["COMPANY_KEY"] == organization);
                    if (user == null)
                        return Answer.Error(StatusCodes.Status404NotFound, "The account has no invitation from the organization.");
                    if ((string) user["USER_STATUS"] != "PENDING_ACCEPTANCE")
                        return Answer.Error(StatusCodes.Status409Conflict, "The invitation has been answered already.");
                    if (status != "ACCEPTED" && status != "REJECTED")
                        return Answer.Error(StatusCodes.Status400BadRequest, "The answer is ACCEPTED or REJECTED.");
                    user["USER_STATUS"] = status;
                    return Answer.Ok(Json(user));
                });
            }
        });

        app.MapGet("/api/organizations/{id}/logo", (string id) => {
            lock (data) {
                var logo = (string) Organization(id)?["LOGO"];
                return logo == null ? Answer.Error(StatusCodes.Status404NotFound, "The organization has no logo.") : Results.Bytes(Convert.FromBase64String(logo), "image/png");
            }
        });
    }
}
