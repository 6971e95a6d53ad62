// Stand-in for the access-control server (see AccessServer.cs): the SDK's sessions.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class SessionRoutes
{
    public static void MapSessions(this WebApplication app, ServerData data)
    {
        app.MapPost("/api/sessions", (HttpRequest request) => {
            var body = Answer.Body(request);
            if (string.IsNullOrEmpty((string) body["UDID"]))
                return Answer.Error(StatusCodes.Status400BadRequest, "UDID is required.");
            var session = data.OpenSession(new JObject {
                ["SESSION_KEY"] = Guid.NewGuid().ToString("N"),
                ["UDID"] = body["UDID"],
                ["APPLICATION_UUID"] = request.Headers["APPLICATION_UUID"].ToString(),
            });
            return Answer.Ok(new JObject { ["SESSION_KEY"] = session["SESSION_KEY"] });
        });

        app.MapDelete("/api/sessions/{key}", (string key, HttpRequest request) => data.Session(request) != null && data.Sessions.TryRemove(key, out _)
            ? Answer.Ok(true)
            : Answer.Error(StatusCodes.Status401Unauthorized, "The session is not open."));
    }
}
