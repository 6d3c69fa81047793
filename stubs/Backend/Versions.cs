// The loyalty server's app version check (GET /api/rest/versions/{appNumber}), from the seed
// data/versions.json ({latest, minimum}): a version is valid when none is newer, and its update is
// critical when it is older than the minimum still supported.
namespace TalroNor.Backend;

public static partial class Server
{
    static void MapVersions(WebApplication app, Store store)
    {
        app.MapGet("/api/rest/versions/{appNumber}", (string appNumber) =>
        {
            if (!Version.TryParse(appNumber, out var version))
                return Errors(400, ("appNumber", "INVALID_VERSION", "The app version is not valid."));
            var versions = store.Seed("versions.json");
            return Results.Json(new
            {
                isValid = version >= Version.Parse((string)versions["latest"]),
                isCritical = version < Version.Parse((string)versions["minimum"])
            });
        });
    }
}
