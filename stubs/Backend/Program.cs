// Backend stand-in: one minimal-API program serving the endpoints the app calls, bound to 127.0.0.1.
// Each area of endpoints is a Map* method of Server in its own file; Build maps them all.
using System.Reflection;
using System.Text.RegularExpressions;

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
    public static WebApplication Build(string url, string stateFile = null) => Build(url, stateFile, out _);

    public static WebApplication Build(string url, string stateFile, out Store store)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        // As a web server does, repeated slashes in a path count as one (the app writes {BASE}//api/...).
        app.Use((context, next) => { context.Request.Path = new PathString(Regex.Replace(context.Request.Path.Value, "//+", "/")); return next(); });
        app.UseRouting();
        store = Store.Load(stateFile, Path.Combine(AppContext.BaseDirectory, "data"));
        app.MapGet("/", () => "TalroNor backend stand-in");
        var kept = store;
        app.MapGet("/outbox", () => string.Join("\n", kept.Outbox));
        foreach (var map in typeof(Server).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                     .Where(m => m.Name.StartsWith("Map") && m.GetParameters().Length == 2))
            map.Invoke(null, new object[] { app, store });
        return app;
    }

    /// <summary>The participant whose session token the request carries (Auth-Token), or null.</summary>
    public static Participant Auth(HttpRequest request, Store store)
        => store.ByToken(request.Headers["Auth-Token"].FirstOrDefault());

    /// <summary>An error answer as the loyalty server gives it: an array of {field, code, message}.</summary>
    public static IResult Errors(int status, params (string field, string code, string message)[] errors)
        => Results.Json(errors.Select(e => new { e.field, e.code, e.message }), statusCode: status);

    public static IResult NotSignedIn()
        => Errors(401, ("authToken", "UNAUTHORIZED", "Your session has expired. Please sign in again."));
}
