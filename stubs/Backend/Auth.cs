// The loyalty server's sign-in: the participants (seeded from data/participants.json), sign-in
// with the password (user name "CNS:" + e-mail) or with a token from a verified code, link or new
// password (login?jwt=), the events the answer carries, logout, the programme enrolment that
// accepts its terms, and the forgotten password: a reset link to the outbox, its check and the
// new password. Refused values are answered with the error array.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TalroNor.Backend;

/// <summary>An e-mailed reset link's token: good once, for a day.</summary>
public class ResetToken
{
    public string Token { get; set; }
    public long PaxId { get; set; }
    public DateTime Expires { get; set; }
}

public partial class Participant
{
    /// <summary>Programmes whose terms are still to be accepted: TERMS_AND_CONDITIONS_{programId} at sign-in.</summary>
    public List<int> PendingTerms { get; set; } = new();
    /// <summary>Asked to confirm the profile (VERIFY_PROFILE) until it has a PROFILE_VERIFIED attribute.</summary>
    public bool VerifyProfile { get; set; }
    /// <summary>Null until the first sign-in, which is welcomed (WELCOME_LOGIN_EVENT).</summary>
    public DateTime? LastLogin { get; set; }
}

public partial class Store
{
    public List<ResetToken> ResetTokens { get; set; } = new();
}

public static partial class Server
{
    static void MapAuth(WebApplication app, Store store)
    {
        lock (store)
            if (store.Participants.Count == 0)
                store.Participants.AddRange(store.Seed("participants.json").Deserialize<List<Participant>>(Web));

        app.MapPost("/api/rest/authenticate/login", (string jwt, JsonObject body) =>
        {
            Participant p;
            if (jwt != null)
            {
                // The token of a verified code, link or new password, exchanged once for a session.
                p = store.ByToken(jwt);
                if (p == null)
                    return Errors(401, ("jwt", "INVALID_TOKEN", "Your sign-in has expired. Please sign in again."));
                lock (store) store.Tokens.Remove(jwt);
            }
            else
            {
                var userName = body["userName"]?.ToString() ?? "";
                p = userName.StartsWith("CNS:", StringComparison.OrdinalIgnoreCase) ? store.ByEmail(userName[4..]) : null;
                if (p?.Password == null || p.Password != body["password"]?.ToString())
                    return Errors(401, ("password", "INVALID_CREDENTIALS", "The email address or password you entered is incorrect."));
            }
            return Results.Json(SignIn(store, p));
        });

        app.MapPost("/api/rest/authenticate/logout", (HttpRequest r) =>
        {
            var token = r.Headers["Auth-Token"].FirstOrDefault();
            lock (store)
                if (token == null || !store.Tokens.Remove(token))
                    return NotSignedIn();
            store.Save();
            return Results.Json(new { authToken = (string)null });
        });

        // Accepting a programme's terms: POST from the terms popup, PUT with "~" after a first
        // password, whose key the app sends as "hasAcceptedTermsAndConditions " (with a blank).
        Func<string, int, JsonObject, HttpRequest, IResult> enrol = (paxId, programId, body, r) => Own(r, store, paxId, p =>
        {
            if ((body["hasAcceptedTermsAndConditions"] ?? body["hasAcceptedTermsAndConditions "])?.GetValue<bool>() != true)
                return Errors(400, ("hasAcceptedTermsAndConditions", "TERMS_NOT_ACCEPTED", "Please accept the terms and conditions."));
            if (store.Seed("programs.json").AsObject().All(x => (int)x.Value != programId))
                return Errors(404, ("programId", "NOT_FOUND", "There is no such programme."));
            var now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            p.PendingTerms.Remove(programId);
            p.EnrollDate ??= now;
            return Results.Json(new { paxId = p.PaxId, programId, isEnrolled = true, enrollDate = p.EnrollDate, hasAcceptedTermsAndConditions = true, termsAndConditionsDate = now });
        });
        app.MapPost("/api/rest/participants/{paxId}/programs/{programId:int}/enrollment", enrol);
        app.MapPut("/api/rest/participants/{paxId}/programs/{programId:int}/enrollment", enrol);

        // The same answer whether or not the address is registered; only a registered one gets the link.
        app.MapPost("/api/rest/users/gal-password-reset", (JsonObject body) =>
        {
            var email = Unprefixed(Text(body["userName"]));
            if (!EmailAddress.IsMatch(email))
                return Errors(400, ("userName", "INVALID_EMAIL", "Please enter a valid email address."));
            var p = store.ByEmail(email);
            if (p != null)
            {
                var token = Guid.NewGuid().ToString("N");
                lock (store)
                {
                    store.ResetTokens.RemoveAll(t => t.PaxId == p.PaxId);
                    store.ResetTokens.Add(new ResetToken { Token = token, PaxId = p.PaxId, Expires = DateTime.UtcNow.AddDays(1) });
                }
                store.Send(p.Email, $"Set a new password: https://{LinkHost}/forgot-password?token={token}");
            }
            return Results.Json("If this email address is registered, a link to set a new password is on its way.");
        });

        // The app reads an empty answer as a link that expired or was used.
        app.MapGet("/api/rest/users/reset-password/validate", (string token) =>
            ResetOwner(store, token) is Participant p ? Results.Json(new { userName = p.Email, email = p.Email }) : Results.NoContent());

        app.MapPut("/api/rest/users/reset-password", (JsonObject body) =>
        {
            string token = body["resetToken"]?.ToString(), userName = body["userName"]?.ToString(), password = body["newPassword"]?.ToString() ?? "";
            var p = ResetOwner(store, token);
            if (p == null)
                return Errors(400, ("resetToken", "INVALID_TOKEN", "This link has expired or was already used. Please ask for a new one."));
            if (userName != null && !string.Equals(Unprefixed(userName), p.Email, StringComparison.OrdinalIgnoreCase))
                return Errors(400, ("userName", "INVALID_USER", "This link was sent for another account."));
            if (WeakPassword(password))
                return Errors(400, ("newPassword", "INVALID_PASSWORD", PasswordRule));
            lock (store)
            {
                p.Password = password;
                // The link came through the participant's e-mail, which confirms it.
                p.PendingConfirmation = false;
                store.ResetTokens.RemoveAll(t => t.Token == token);
            }
            return Results.Json(new { authToken = store.NewToken(p) });
        });
    }

    /// <summary>The e-mail of a user name, which the app writes "CNS:" + e-mail.</summary>
    static string Unprefixed(string userName) => userName.StartsWith("CNS:", StringComparison.OrdinalIgnoreCase) ? userName[4..] : userName;

    static Participant ResetOwner(Store store, string token)
    {
        lock (store) return store.ById(store.ResetTokens.FirstOrDefault(t => t.Token == token && t.Expires > DateTime.UtcNow)?.PaxId);
    }

    /// <summary>
    /// A new session and what the app routes on: newUser while the enrolment awaits confirmation,
    /// then the terms to accept, the profile check and the welcome of a first sign-in.
    /// </summary>
    static object SignIn(Store store, Participant p)
    {
        var events = new List<string>();
        lock (store)
            if (!p.PendingConfirmation)
            {
                events.AddRange(p.PendingTerms.Select(id => "TERMS_AND_CONDITIONS_" + id));
                if (p.VerifyProfile && p.Attributes.All(a => a.Name != "PROFILE_VERIFIED"))
                    events.Add("VERIFY_PROFILE");
                if (p.LastLogin == null)
                    events.Add("WELCOME_LOGIN_EVENT");
                p.LastLogin = DateTime.UtcNow;
            }
        return new
        {
            authToken = store.NewToken(p),
            userName = "CNS:" + p.Email,
            // Members who sign in through a social account have no password to change.
            operations = p.Password == null ? new[] { "NO-CHANGE-PWD" } : new string[0],
            pax = Pax(p),
            events,
            attributes = new { email = p.Email },
            newUser = p.PendingConfirmation
        };
    }
}
