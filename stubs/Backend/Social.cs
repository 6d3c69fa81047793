// The sign-in providers the app calls, each under its own path: Google's accounts site
// (/google-accounts: authorize, token, revoke), token site (/google-oauth2) and userinfo
// (/google-apis), Facebook's dialog and Graph API (/facebook-graph), Sign in with Apple (/apple) and
// the app maker's Apple callback site (/apple-callback); and the loyalty server's sign-in and
// self-enrolment with a provider's token (social-media/{provider}/login and self-enrollment).
// The browser signs in at a provider's authorize address with the account the host names
// (login_hint, given_name, family_name, birthdate); the provider sends it back to the app with a
// code (Apple: and the id token), which the token address exchanges for an access token and an
// unsigned id token (a JWT). Tokens are good until revoked.
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;

namespace TalroNor.Backend;

public class SocialAccount
{
    public string Provider { get; set; }
    public string Id { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Birthday { get; set; }
}

/// <summary>One sign-in at a provider: its code (good once) and the tokens it issued.</summary>
public class SocialGrant
{
    public string Provider { get; set; }
    public string AccountId { get; set; }
    public string Code { get; set; }
    public string AccessToken { get; set; }
    public string IdToken { get; set; }
}

public partial class Participant
{
    /// <summary>The provider accounts ("Google:{id}") the participant signs in with.</summary>
    public List<string> SocialAccounts { get; set; } = new();
}

public partial class Store
{
    public List<SocialAccount> ProviderAccounts { get; set; } = new();
    public List<SocialGrant> SocialGrants { get; set; } = new();
}

public static partial class Server
{
    static void MapSocial(WebApplication app, Store store)
    {
        app.MapGet("/google-accounts/o/oauth2/auth", (HttpRequest r) => Authorize(store, "Google", r));
        app.MapGet("/google-accounts/o/oauth2/v2/auth", (HttpRequest r) => Authorize(store, "Google", r));
        app.MapPost("/google-oauth2/token", async (HttpRequest r) => Exchange(store, "Google", r.HasFormContentType ? (await r.ReadFormAsync())["code"] : r.Query["code"]));
        app.MapPost("/google-accounts/o/oauth2/token", (string code) => Exchange(store, "Google", code));
        app.MapGet("/google-apis/oauth2/v3/userinfo", (string access_token) => ByToken(store, "Google", access_token) is SocialAccount a
            ? Results.Json(new { sub = a.Id, email = a.Email, email_verified = true, name = $"{a.FirstName} {a.LastName}".Trim(), given_name = a.FirstName, family_name = a.LastName })
            : Results.Json(new { error = "invalid_token" }, statusCode: 401));
        app.MapPost("/google-accounts/o/oauth2/revoke", (string token) =>
        {
            lock (store)
                if (token == null || store.SocialGrants.RemoveAll(g => g.AccessToken == token || g.IdToken == token) == 0)
                    return Results.BadRequest(new { error = "invalid_token" });
            store.Save();
            return Results.Ok();
        });

        app.MapGet("/facebook-graph/oauth/authorize", (HttpRequest r) => Authorize(store, "Facebook", r));
        app.MapGet("/facebook-graph/v7.0/oauth/access_token", (string code) => Exchange(store, "Facebook", code));
        app.MapGet("/facebook-graph/me", (string access_token) => ByToken(store, "Facebook", access_token) is SocialAccount a
            ? Results.Json(new { id = a.Id, name = $"{a.FirstName} {a.LastName}".Trim() }) : GraphError());
        app.MapGet("/facebook-graph/{id}", (string id, string fields, string access_token) =>
        {
            if (ByToken(store, "Facebook", access_token) is not SocialAccount a || a.Id != id)
                return GraphError();
            var all = new Dictionary<string, string> { ["id"] = a.Id, ["first_name"] = a.FirstName, ["last_name"] = a.LastName, ["email"] = a.Email, ["birthday"] = a.Birthday };
            return Results.Json((fields ?? "id").Split(',').Where(f => all.GetValueOrDefault(f) != null).ToDictionary(f => f, f => all[f]));
        });

        app.MapGet("/apple/auth/authorize", (HttpRequest r) => Authorize(store, "Apple", r));
        // The app maker's site sends what Apple gave it on to the app.
        app.MapGet("/apple-callback/signin_callback", (HttpRequest r) => Results.Redirect("com.example.rewards.applesignin://" + r.QueryString));

        // A member known by the provider account, or else by its e-mail, signs in (and the account is
        // linked to them); anyone else is asked to enrol with what the provider told.
        app.MapPost("/api/rest/social-media/{provider}/login", (string provider, HttpRequest r) =>
        {
            if (ByToken(store, provider, r.Headers["Auth-Token"]) is not SocialAccount a)
                return SocialTokenError(provider);
            Participant p;
            lock (store)
            {
                p = store.Participants.FirstOrDefault(x => x.SocialAccounts.Contains(a.Provider + ":" + a.Id)) ?? store.ByEmail(a.Email);
                if (p != null && !p.SocialAccounts.Contains(a.Provider + ":" + a.Id))
                    p.SocialAccounts.Add(a.Provider + ":" + a.Id);
            }
            return Results.Json(p != null ? SignIn(store, p)
                : new { newUser = false, events = new[] { "SELF_ENROLLMENT" }, pax = new { paxId = 0 }, operations = new string[0], attributes = new { email = a.Email } });
        });

        // As gal-self-enrollment, without a password: the provider account signs the member in.
        app.MapPost("/api/rest/social-media/{provider}/self-enrollment", (string provider, HttpRequest r, JsonObject body) =>
            ByToken(store, provider, r.Headers["Auth-Token"]) is SocialAccount a
                ? Enrol(store, body, p => Results.Json(SignIn(store, p)), a.Provider + ":" + a.Id)
                : SocialTokenError(provider));
    }

    /// <summary>The provider's sign-in page, signed in to with the named account (made on first use):
    /// back to the redirect address with a code and the state. Apple's form post is a redirect here.</summary>
    static IResult Authorize(Store store, string provider, HttpRequest r)
    {
        var q = r.Query;
        string email = q["login_hint"], redirect = q["redirect_uri"];
        if (string.IsNullOrEmpty(redirect) || !EmailAddress.IsMatch(email ?? ""))
            return Results.BadRequest(new { error = "invalid_request" });
        var grant = new SocialGrant { Provider = provider, Code = Guid.NewGuid().ToString("N"), AccessToken = Guid.NewGuid().ToString("N") };
        lock (store)
        {
            var a = store.ProviderAccounts.FirstOrDefault(x => x.Provider == provider && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
            if (a == null)
                store.ProviderAccounts.Add(a = new SocialAccount { Provider = provider, Id = (++store.LastId).ToString(), Email = email });
            (a.FirstName, a.LastName, a.Birthday) = (q["given_name"], q["family_name"], q["birthdate"]);
            grant.AccountId = a.Id;
            // The claims unsigned; "name" holds the given name, as the app reads it from Apple's token.
            if (provider != "Facebook")
                grant.IdToken = string.Join(".", new object[] { new { alg = "none", typ = "JWT" }, new
                {
                    iss = r.Scheme + "://" + r.Host, aud = (string)q["client_id"], sub = a.Id, email = a.Email, name = a.FirstName, given_name = a.FirstName,
                    family_name = a.LastName, nonce = (string)q["nonce"], iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()
                } }.Select(part => WebEncoders.Base64UrlEncode(JsonSerializer.SerializeToUtf8Bytes(part)))) + ".";
            store.SocialGrants.Add(grant);
        }
        store.Save();
        var back = new Dictionary<string, string> { ["code"] = grant.Code, ["state"] = q["state"] };
        if (q["response_type"].ToString().Contains("id_token"))
            back["id_token"] = grant.IdToken;
        return Results.Redirect(QueryHelpers.AddQueryString(redirect, back.Where(x => x.Value != null)));
    }

    static IResult Exchange(Store store, string provider, string code)
    {
        SocialGrant g;
        lock (store)
        {
            g = store.SocialGrants.FirstOrDefault(x => x.Provider == provider && code != null && x.Code == code);
            if (g == null)
                return Results.BadRequest(new { error = "invalid_grant" });
            g.Code = null;
        }
        store.Save();
        return Results.Json(new { access_token = g.AccessToken, token_type = "Bearer", expires_in = 3599, id_token = g.IdToken });
    }

    /// <summary>The provider account an access or id token of the provider was issued for, or null.</summary>
    static SocialAccount ByToken(Store store, string provider, string token)
    {
        lock (store)
        {
            var g = store.SocialGrants.FirstOrDefault(x => string.Equals(x.Provider, provider, StringComparison.OrdinalIgnoreCase) && token != null && (x.AccessToken == token || x.IdToken == token));
            return g == null ? null : store.ProviderAccounts.First(a => a.Id == g.AccountId);
        }
    }

    static IResult GraphError() => Results.Json(new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } }, statusCode: 400);

    static IResult SocialTokenError(string provider) => Errors(401, ("authToken", "INVALID_TOKEN", $"Your {provider} sign-in could not be verified. Please try again."));
}
