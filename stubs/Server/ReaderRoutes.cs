// Stand-in for the access-control server (see AccessServer.cs): the readers and the access reports.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class ReaderRoutes
{
    public static void MapReaders(this WebApplication app, ServerData data)
    {
        // The readers of the building systems of the signed-in user's organization.
        app.MapGet("/api/readers", (HttpRequest request) => {
            lock (data) {
                var user = People.SignedIn(data, request);
                if (user == null)
                    return People.NotSignedIn(data, request);
                var systems = data.Records["BUILDING_SYSTEMS"].Where(s => (string) s["COMPANY_KEY"] == (string) user["COMPANY_KEY"]).Select(s => (string) s["BUILDING_SYSTEM_KEY"]).ToList();
                return Answer.Ok(new JArray(data.Records["READERS"].Where(r => systems.Contains((string) r["BUILDING_SYSTEM_KEY"]))));
            }
        });

        // A door-open attempt of the signed-in user, kept with its new key.
        app.MapPost("/api/access-reports", (HttpRequest request) => {
            lock (data) {
                var user = People.SignedIn(data, request);
                if (user == null)
                    return People.NotSignedIn(data, request);
                var report = Answer.Body(request);
                var reports = (JArray) data.Records["ACCESS_REPORTS"];
                report["ACCESS_REPORT_KEY"] = 9001 + reports.Count;
                report["USER_KEY"] = user["USER_KEY"];
                reports.Add(report);
                return Answer.Ok(report);
            }
        });
    }
}
