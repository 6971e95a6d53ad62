// Stand-in for the access-control server (see AccessServer.cs): the public configuration.
using Microsoft.AspNetCore.Builder;

public static class ConfigurationRoutes
{
    /// <summary>The SDK's public configuration: no session needed.</summary>
    public static void MapConfiguration(this WebApplication app, ServerData data)
        => app.MapGet("/api/configuration", () => Answer.Ok(data.Records["SDK_CONFIG"]));
}
