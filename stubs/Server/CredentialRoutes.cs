// Stand-in for the access-control server (see AccessServer.cs): the building accesses, card images, card and building systems and trusted issuers.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class CredentialRoutes
{
    /// <summary>A card image's field in the data, the address field the server sends instead, and its side in the address.</summary>
    static readonly (string Field, string Url, string Side)[] Images = { ("CARD_IMAGE", "CARD_U_R_L", "front"), ("CARD_BACKSIDE_IMAGE", "CARD_BACKSIDE_U_R_L", "back") };

    public static void MapCredentials(this WebApplication app, ServerData data)
    {
        IEnumerable<JObject> All(string list) => data.Records[list].Children<JObject>();

        JObject Find(string list, string key, JToken value) => (JObject) All(list).First(r => (string) r[key] == (string) value).DeepClone();

        // A building system as the server sends it: with its organization, without the logo.
        JObject BuildingSystem(JToken key)
        {
            var json = Find("BUILDING_SYSTEMS", "BUILDING_SYSTEM_KEY", key);
            var organization = Find("ORGANIZATIONS", "COMPANY_KEY", json["COMPANY_KEY"]);
            organization.Remove("LOGO");
            json["COMPANY"] = organization;
            return json;
        }

        JObject CardSystem(JToken key)
        {
            var json = Find("CARD_SYSTEMS", "CARD_SYSTEM_KEY", key);
            json["BUILDING_SYSTEM"] = BuildingSystem(json["BUILDING_SYSTEM_KEY"]);
            return json;
        }

        // A building access with its card system; its card images have their own addresses.
        JObject Access(JObject record)
        {
            var json = (JObject) record.DeepClone();
            foreach (var image in Images)
                if (json.Remove(image.Field))
                    json[image.Url] = $"api/building-accesses/{json["BUILDING_ACCESS_KEY"]}/card/{image.Side}";
            json["CARD_SYSTEM"] = CardSystem(json["CARD_SYSTEM_KEY"]);
            return json;
        }

        IEnumerable<JObject> Accesses(JObject user) => All("BUILDING_ACCESSES").Where(a => (string) a["USER_KEY"] == (string) user["USER_KEY"]);

        // The building systems of the user's organization.
        IEnumerable<JObject> Systems(JObject user) => All("BUILDING_SYSTEMS").Where(s => (string) s["COMPANY_KEY"] == (string) user["COMPANY_KEY"]);

        IResult ForUser(HttpRequest request, Func<JObject, IResult> answer)
        {
            var user = People.SignedIn(data, request);
            return user == null ? People.NotSignedIn(data, request) : answer(user);
        }

        app.MapGet("/api/building-accesses", (HttpRequest request) => {
            lock (data)
                return ForUser(request, user => Answer.Ok(new JArray(Accesses(user).Select(Access))));
        });

        app.MapGet("/api/building-accesses/{id}/card/{side}", (string id, string side, HttpRequest request) => {
            lock (data)
                return ForUser(request, user => {
                    var field = Images.FirstOrDefault(i => i.Side == side).Field;
                    var image = field == null ? null : (string) Accesses(user).FirstOrDefault(a => (string) a["BUILDING_ACCESS_KEY"] == id)?[field];
                    return image == null ? Answer.Error(StatusCodes.Status404NotFound, "The user has no such card image.") : Results.Bytes(Convert.FromBase64String(image), "image/png");
                });
        });

        app.MapGet("/api/card-systems", (HttpRequest request) => {
            lock (data)
                return ForUser(request, user => Answer.Ok(new JArray(Systems(user)
                    .SelectMany(s => All("CARD_SYSTEMS").Where(c => (string) c["BUILDING_SYSTEM_KEY"] == (string) s["BUILDING_SYSTEM_KEY"]))
                    .Select(c => CardSystem(c["CARD_SYSTEM_KEY"])))));
        });

        app.MapGet("/api/building-systems", (HttpRequest request) => {
            lock (data)
                return ForUser(request, user => Answer.Ok(new JArray(Systems(user).Select(s => BuildingSystem(s["BUILDING_SYSTEM_KEY"])))));
        });

        // The issuers whose credentials a wallet may import, with their public keys.
        app.MapGet("/api/trusted-issuers", () => {
            lock (data)
                return Answer.Ok(data.Records["TRUSTED_ISSUERS"]);
        });
    }
}
