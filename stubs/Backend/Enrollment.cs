// The loyalty server's self-enrolment and account confirmation: the consumer programme's id, the
// enrolment (gal-self-enrollment: a new participant, pending until confirmed), the confirmation
// methods of an e-mail address (otp/methods), a code by SMS (otp-sms) or a link by e-mail
// (magic-link) sent to the outbox, and their checks (verify-login-sms, verify-login), which
// confirm the participant and answer a token for login?jwt. While PendingConfirmation is set, a
// sign-in with the password answers newUser (the app then asks for the confirmation). Refused values
// are answered with the error array.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TalroNor.Backend;

/// <summary>A code sent by SMS or a link sent by e-mail, for one of the participant's methods.</summary>
public class OneTimeCode
{
    public string Token { get; set; }
    public long PaxId { get; set; }
    public long MethodId { get; set; }
    public string RequestFrom { get; set; }
    public DateTime Expires { get; set; }
}

public partial class Participant
{
    /// <summary>Set at self-enrolment until a code or link is verified; password sign-in waits for it.</summary>
    public bool PendingConfirmation { get; set; }
}

public partial class Store
{
    public List<OneTimeCode> OneTimeCodes { get; set; } = new();
}

public static partial class Server
{
    // A US mobile number: ten digits, area code and exchange not starting with 0 or 1.
    static readonly Regex UsMobile = new(@"^[2-9]\d{2}[2-9]\d{6}$");

    static void MapEnrollment(WebApplication app, Store store)
    {
        app.MapGet("/api/rest/participants/programs/{code}", (string code) =>
        {
            var id = store.Seed("programs.json")[code];
            return id == null ? Errors(404, ("programCode", "NOT_FOUND", "There is no such programme.")) : Results.Json((int)id);
        });

        app.MapPost("/api/rest/users/gal-self-enrollment", (JsonObject body) => Enrol(store, body, p => Results.Json(Pax(p))));

        // The e-mail goes into the path as the app writes it; an unknown address is an error array.
        app.MapGet("/api/rest/otp/methods/{email}", (string email, string requestFrom) =>
        {
            var p = store.ByEmail(email);
            if (p == null)
                return Errors(404, ("email", "NOT_FOUND", "We couldn't find an account with that email address."));
            var methods = new List<object> { Method(p, p.PaxId, "email", Regex.Replace(p.Email, @"(?<=^.).*(?=@)", "***"), requestFrom) };
            var phone = p.Phones.FirstOrDefault(x => x.Preferred == "Y") ?? p.Phones.FirstOrDefault();
            if (phone != null)
                methods.Add(Method(p, phone.PhoneId, "phone", "***-***-" + phone.Phone[^4..], requestFrom));
            return Results.Json(methods);
        });

        app.MapPost("/api/rest/otp-sms", (JsonObject body) => SendCode(store, body, "phone", p =>
        {
            var code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            return (code, p.Phones.First(x => x.PhoneId == (long)body["methodId"]).Phone, $"Your verification code is {code}. It expires in 10 minutes.", TimeSpan.FromMinutes(10));
        }));
        app.MapPost("/api/rest/magic-link", (JsonObject body) => SendCode(store, body, "email", p =>
        {
            var token = Guid.NewGuid().ToString("N");
            var link = $"https://{LinkHost}/confirm-email?token={token}&tvid={p.PaxId}&requestFrom={Uri.EscapeDataString(body["requestFrom"]?.ToString() ?? "")}";
            return (token, p.Email, "Confirm your e-mail and sign in: " + link, TimeSpan.FromHours(24));
        }));

        app.MapPost("/api/rest/verify-login-sms", (string token, long phoneId) => Verify(store, token, phoneId, ("token", "INVALID_CODE", "The code is not valid or has expired.")));
        app.MapPost("/api/rest/verify-login", (string token, long tvid) => Verify(store, token, tvid, ("token", "INVALID_LINK", "The link is not valid or has expired.")));
    }

    /// <summary>
    /// A self-enrolment (gal-self-enrollment, or with a provider's account: then no password and the
    /// account given, e.g. "Google:123"): the fields checked as the server checks them, then the new
    /// participant handed to answer, or the error answer.
    /// </summary>
    static IResult Enrol(Store store, JsonObject body, Func<Participant, IResult> answer, string socialAccount = null)
    {
        var email = Text(body["emailDTO"]?["emailAddress"]);
        var password = socialAccount == null ? Text(body["sysUserDTO"]?["password"]) : null;
        var phone = Regex.Replace(Text(body["phoneDTOList"]?[0]?["phone"]), @"\D", "");
        var address = body["addressDTOList"]?[0]?.DeepClone() as JsonObject ?? new JsonObject();
        var attributes = (body["attributeDTOList"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
        string first = Text(body["paxDTO"]?["firstName"]), last = Text(body["paxDTO"]?["lastName"]);
        var dob = Text(attributes.FirstOrDefault(a => Text(a["name"]) == "DOB")?["data"]);
        var enrolment = body["programEnrollmentDTOList"]?[0];

        var errors = new List<(string, string, string)>();
        if (first.Length == 0) errors.Add(("firstName", "REQUIRED", "Please provide your first name."));
        if (last.Length == 0) errors.Add(("lastName", "REQUIRED", "Please provide your last name."));
        if (!EmailAddress.IsMatch(email) || (socialAccount == null && Text(body["sysUserDTO"]?["sysUserName"]) != "CNS:" + email))
            errors.Add(("emailAddress", "INVALID_EMAIL", "Please enter a valid email address."));
        else if (store.ByEmail(email) != null)
            errors.Add(("emailAddress", "EMAIL_IN_USE", "This email address is already registered."));
        if (password != null && WeakPassword(password))
            errors.Add(("password", "INVALID_PASSWORD", PasswordRule));
        if (!UsMobile.IsMatch(phone))
            errors.Add(("phone", "INVALID_PHONE", "Please enter a valid US mobile number."));
        if (!FiveDigits.IsMatch(Text(address["zip"])))
            errors.Add(("zipCode", "INVALID_ZIP", "Please enter a valid 5-digit ZIP code."));
        if (errors.Count > 0)
            return Errors(400, errors.ToArray());

        lock (store)
        {
            // Not of age, the terms not accepted for the consumer programme, or a person already
            // enrolled (same names and date of birth; with a provider: its account): refused.
            var same = store.Participants.Any(p => socialAccount != null ? p.SocialAccounts.Contains(socialAccount)
                : string.Equals(p.FirstName, first, StringComparison.OrdinalIgnoreCase)
                  && string.Equals(p.LastName, last, StringComparison.OrdinalIgnoreCase)
                  && p.Attributes.Any(a => a.Name == "DOB" && a.Data == dob));
            if (DateOfBirthError(dob) != null || same || enrolment?["hasAcceptedTermsAndConditions"]?.GetValue<bool>() != true
                || Text(enrolment["programId"]) != Text(store.Seed("programs.json")["consumer"]))
                return Errors(400, ("enrollment", "INVALID", "We were unable to complete your registration."));

            var participant = new Participant
            {
                PaxId = ++store.LastId, ControlNum = Text(body["paxDTO"]?["controlNum"]), Email = email, Password = password,
                FirstName = first, LastName = last, PendingConfirmation = socialAccount == null, EnrollDate = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
            };
            if (socialAccount != null) participant.SocialAccounts.Add(socialAccount);
            participant.Phones.Add(new ProfilePhone { PhoneId = (int)++store.LastId, PaxId = participant.PaxId, Phone = phone, PhoneTypeCode = "HOME", Preferred = "Y" });
            address["addressId"] = (int)++store.LastId;
            address["paxId"] = participant.PaxId;
            participant.Addresses.Add(address);
            foreach (var a in attributes)
                SetAttribute(store, participant, Attribute(a), "Enrollment");
            store.Participants.Add(participant);
            store.Save();
            return answer(participant);
        }
    }

    /// <summary>The host of the links the server e-mails (the app opens links of this host).</summary>
    const string LinkHost = "www.loyalty.example";

    // Before sign-in only the masked recipient is given out; codes go to what the server keeps.
    static object Method(Participant p, long id, string type, string masked, string requestFrom) => new
    {
        methodId = id, paxId = p.PaxId, maskedRecipient = masked, type, requestFrom
    };

    /// <summary>Sends a new code or link for the participant's method named in the body (earlier
    /// ones of that method stop working) to the outbox.</summary>
    static IResult SendCode(Store store, JsonObject body, string type, Func<Participant, (string token, string to, string text, TimeSpan life)> make)
    {
        var p = store.ById((long?)body["paxId"]);
        var methodId = (long?)body["methodId"] ?? 0;
        if (p == null || (type == "email" ? methodId != p.PaxId : p.Phones.All(x => x.PhoneId != methodId)))
            return Errors(400, ("methodId", "INVALID_METHOD", "There is no such confirmation method."));
        var (token, to, text, life) = make(p);
        lock (store)
        {
            store.OneTimeCodes.RemoveAll(c => c.PaxId == p.PaxId && c.MethodId == methodId);
            store.OneTimeCodes.Add(new OneTimeCode { Token = token, PaxId = p.PaxId, MethodId = methodId, RequestFrom = body["requestFrom"]?.ToString(), Expires = DateTime.UtcNow + life });
        }
        store.Send(to, text);
        return Results.Json(new { methodId, status = "SENT" });
    }

    /// <summary>A code or link used once: confirms the participant and starts a session whose token
    /// login?jwt takes.</summary>
    static IResult Verify(Store store, string token, long methodId, (string, string, string) error)
    {
        Participant p;
        lock (store)
        {
            var code = store.OneTimeCodes.FirstOrDefault(c => c.Token == token && c.MethodId == methodId && c.Expires > DateTime.UtcNow);
            p = store.ById(code?.PaxId);
            if (p == null)
                return Errors(400, error);
            store.OneTimeCodes.Remove(code);
            p.PendingConfirmation = false;
        }
        return Results.Json(new { authToken = store.NewToken(p) });
    }
}
