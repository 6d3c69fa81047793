// Backend stand-in: one minimal-API program serving the endpoints the app calls, bound to 127.0.0.1.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

public static partial class Server
{
    public static async Task Main(string[] args)
    {
        var url = Environment.GetEnvironmentVariable("TALRONOR_BACKEND") ?? "http://127.0.0.1:5080";
        var app = Build(url, Environment.GetEnvironmentVariable("TALRONOR_SERVER_STATE"));
        await app.RunAsync();
    }

    /// <summary>Builds the server on the given URL (port 0 picks a free one); state is kept in the
    /// given file (none: in memory only).</summary>
    public static WebApplication Build(string url, string stateFile = null)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var store = Store.Load(stateFile, Path.Combine(AppContext.BaseDirectory, "data"));
        app.MapGet("/", () => "TalroNor backend stand-in");
        app.MapGet("/outbox", () => string.Join("\n", store.Outbox));
        return app;
    }
}
