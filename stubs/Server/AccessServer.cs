// Stand-in for the access-control server that the SDK's host address names: an ASP.NET Core
// minimal API bound where --urls says, holding the data of data/*.json in memory, answering in the
// envelope {"Data": ..., "Error": ...}.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

public static class AccessServer
{
    public static WebApplication Create(string[] args, string dataFolder = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var data = new ServerData(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data"));
        app.MapSessions(data);
        app.MapAuth(data);
        app.MapUsers(data);
        app.MapOrganizations(data);
        app.MapConfiguration(data);
        app.MapCredentials(data);
        app.MapReaders(data);
        return app;
    }

    public static void Main(string[] args) => Create(args).Run();
}

/// <summary>The server's records: every data/*.json file's top-level lists, and the open sessions.</summary>
public class ServerData
{
    public ServerData(string folder)
    {
        foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
            Records.Merge(JObject.Parse(File.ReadAllText(file)));
    }

    public JObject Records { get; } = new JObject();

    /// <summary>Session key → the session's record (UDID, APPLICATION_UUID, EXPIRES, USER_KEY once signed in).</summary>
    public System.Collections.Concurrent.ConcurrentDictionary<string, JObject> Sessions { get; } = new();

    public JObject OpenSession(JObject record)
    {
        record["EXPIRES"] = DateTimeOffset.UtcNow.AddMinutes((double) Records["SESSION_MINUTES"]).ToUnixTimeMilliseconds();
        Sessions[(string) record["SESSION_KEY"]] = record;
        return record;
    }

    /// <summary>The request's open session; one past its time is closed.</summary>
    public JObject Session(HttpRequest request)
    {
        if (!request.Headers.TryGetValue("SESSION_KEY", out var key) || !Sessions.TryGetValue(key.ToString(), out var session))
            return null;
        if ((long) session["EXPIRES"] > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
            return session;
        Sessions.TryRemove(key.ToString(), out _);
        return null;
    }
}

public static class Answer
{
    public static IResult Ok(JToken data) => Send(StatusCodes.Status200OK, data, null);

    public static IResult Error(int status, string message) => Send(status, null, new JObject { ["Code"] = status, ["Message"] = message });

    static IResult Send(int status, JToken data, JToken error)
        => Results.Text(new JObject { ["Data"] = data, ["Error"] = error }.ToString(Newtonsoft.Json.Formatting.None), "application/json", statusCode: status);

    public static JObject Body(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = reader.ReadToEndAsync().Result;
        return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
    }
}
