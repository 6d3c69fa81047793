// The loyalty server's profile area: the signed-in participant's names, phones, e-mail, addresses,
// attributes (date of birth, gender, "more about me" answers, PROFILE_VERIFIED), communication
// preferences (categories from data/communication-preferences.json), picture, the one-time
// profile check (consumer-verify-profile), the password change and the account deletion.
// Every path takes the participant's own paxId (or ~) and the session token; refused values are
// answered with the error array {field, code, message}.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace TalroNor.Backend;

public class ProfilePhone
{
    public int PhoneId { get; set; }
    public long PaxId { get; set; }
    public string Phone { get; set; }
    public string PhoneExt { get; set; }
    public string PhoneTypeCode { get; set; }
    public string Preferred { get; set; }
}

public class ProfileAttribute
{
    public int Id { get; set; }
    public long OwnerId { get; set; }
    public string Type { get; set; }
    public string Name { get; set; }
    public string Data { get; set; }
    /// <summary>An ISO date and time ("1990-01-31T00:00:00.000Z"), or null.</summary>
    public string Date { get; set; }
}

public class ProfilePreference
{
    public int Id { get; set; }
    public long PaxId { get; set; }
    public int EventCommunicationId { get; set; }
    public string EventCommunicationCategoryCode { get; set; }
    public string StatusTypeCode { get; set; }
    public string DisplayName { get; set; }
}

public partial class Participant
{
    public List<ProfilePhone> Phones { get; set; } = new();
    /// <summary>Addresses as the app sends them ({addressId, address1, city, state, zip, countryCode, addressTypeCode...}).</summary>
    public List<JsonObject> Addresses { get; set; } = new();
    /// <summary>"DOB" (data yyyy-MM-dd or yyyy-M-d, date ISO), "Gender", "Authorize_SMS" ("true"/"false"), PROFQ*...</summary>
    public List<ProfileAttribute> Attributes { get; set; } = new();
    public List<ProfilePreference> Preferences { get; set; } = new();
    /// <summary>When the participant enrolled in the programme (ISO), set at enrolment.</summary>
    public string EnrollDate { get; set; }
    public byte[] Picture { get; set; }
    public string PictureType { get; set; }
}

public static partial class Server
{
    static readonly Regex TenDigits = new(@"^\d{10}$"), FiveDigits = new(@"^\d{5}$"), EmailAddress = new(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

    static void MapProfile(WebApplication app, Store store)
    {
        const string pax = "/api/rest/participants/{paxId}";
        app.MapGet(pax, (string paxId, HttpRequest r) => Own(r, store, paxId, p => Results.Json(Pax(p))));
        app.MapPut(pax, (string paxId, JsonObject body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            string first = body["firstName"]?.ToString()?.Trim(), last = body["lastName"]?.ToString()?.Trim();
            if (string.IsNullOrEmpty(first) || first.Length > 45)
                return Errors(400, ("firstName", "INVALID_FIRST_NAME", "Please enter your first name (up to 45 characters)."));
            if (string.IsNullOrEmpty(last) || last.Length > 45)
                return Errors(400, ("lastName", "INVALID_LAST_NAME", "Please enter your last name (up to 45 characters)."));
            (p.FirstName, p.LastName) = (first, last);
            return Results.Json(Pax(p));
        }));

        app.MapGet(pax + "/phones", (string paxId, HttpRequest r) => Own(r, store, paxId, p => Results.Json(p.Phones)));
        app.MapPost(pax + "/phones", (string paxId, ProfilePhone body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            if (!TenDigits.IsMatch(body.Phone ?? ""))
                return PhoneError();
            body.PhoneId = (int)++store.LastId;
            body.PaxId = p.PaxId;
            body.PhoneTypeCode ??= "HOME";
            p.Phones.Add(body);
            return Results.Json(body);
        }));
        app.MapPut(pax + "/phones/{type}", (string paxId, string type, ProfilePhone body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var phone = p.Phones.FirstOrDefault(x => x.PhoneTypeCode == type);
            if (phone == null)
                return Errors(404, ("phoneTypeCode", "NOT_FOUND", $"There is no {type} phone."));
            if (!TenDigits.IsMatch(body.Phone ?? ""))
                return PhoneError();
            (phone.Phone, phone.PhoneExt, phone.Preferred) = (body.Phone, body.PhoneExt, body.Preferred ?? phone.Preferred);
            return Results.Json(phone);
        }));

        app.MapGet(pax + "/emails", (string paxId, HttpRequest r) => Own(r, store, paxId, p => Results.Json(new[] { Email(p) })));
        app.MapPut(pax + "/emails/{type}", (string paxId, string type, JsonObject body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var email = body["emailAddress"]?.ToString()?.Trim();
            if (!EmailAddress.IsMatch(email ?? ""))
                return Errors(400, ("emailAddress", "INVALID_EMAIL", "Please enter a valid email address."));
            var owner = store.ByEmail(email);
            if (owner != null && owner != p)
                return Errors(400, ("emailAddress", "EMAIL_IN_USE", "This email address is already registered."));
            p.Email = email;
            return Results.Json(Email(p));
        }));

        app.MapGet(pax + "/addresses", (string paxId, HttpRequest r) => Own(r, store, paxId, p => Results.Json(p.Addresses)));
        app.MapPost(pax + "/addresses", (string paxId, JsonObject body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            if (!FiveDigits.IsMatch(body["zip"]?.ToString() ?? ""))
                return ZipError();
            body["addressId"] = (int)++store.LastId;
            body["paxId"] = p.PaxId;
            body["addressTypeCode"] ??= "HOME";
            p.Addresses.Add(body);
            return Results.Json(body);
        }));
        app.MapPut(pax + "/addresses/{type}", (string paxId, string type, JsonObject body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var index = p.Addresses.FindIndex(a => a["addressTypeCode"]?.ToString() == type);
            if (index < 0)
                return Errors(404, ("addressTypeCode", "NOT_FOUND", $"There is no {type} address."));
            if (!FiveDigits.IsMatch(body["zip"]?.ToString() ?? ""))
                return ZipError();
            body["addressId"] = p.Addresses[index]["addressId"]?.DeepClone();
            body["paxId"] = p.PaxId;
            body["addressTypeCode"] = type;
            p.Addresses[index] = body;
            return Results.Json(body);
        }));

        app.MapGet("/api/rest/participants/~/programs/consumer", (HttpRequest r) => Own(r, store, "~", p => Results.Json(new
        {
            paxId = p.PaxId,
            enrollDate = p.EnrollDate,
            isEnrolled = p.EnrollDate != null,
            hasAcceptedTermsAndConditions = p.EnrollDate != null
        })));

        // Attributes: the list (optionally ?search=vfName==NAME), one created or changed, and the
        // two lists the profile saves: Enrollment (the date of birth) and profile (the answers).
        app.MapGet(pax + "/attributes", (string paxId, string search, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var name = search?.StartsWith("vfName==") == true ? search.Substring(8) : null;
            return Results.Json(new { items = p.Attributes.Where(a => name == null || a.Name == name) });
        }));
        app.MapPost(pax + "/attributes", (string paxId, ProfileAttribute body, HttpRequest r) => Own(r, store, paxId, p =>
            string.IsNullOrEmpty(body.Name) ? Errors(400, ("name", "REQUIRED", "The attribute needs a name.")) : Results.Json(SetAttribute(store, p, body, body.Type))));
        app.MapPut(pax + "/attributes/{id:int}", (string paxId, int id, ProfileAttribute body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var attribute = p.Attributes.FirstOrDefault(a => a.Id == id);
            if (attribute == null)
                return Errors(404, ("id", "NOT_FOUND", "There is no such attribute."));
            (attribute.Data, attribute.Date) = (body.Data, body.Date);
            return Results.Json(attribute);
        }));
        app.MapPut(pax + "/attributes/list/Enrollment", (string paxId, List<JsonObject> body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var items = body.Select(Attribute).ToList();
            foreach (var dob in items.Where(a => a.Name == "DOB"))
            {
                var error = DateOfBirthError(dob.Data);
                if (error != null)
                    return Errors(400, ("DOB", "INVALID_DOB", error));
            }
            return Results.Json(items.Select(a => SetAttribute(store, p, a, "Enrollment")).ToList());
        }));
        app.MapPost(pax + "/attributes/list/profile", (string paxId, List<JsonObject> body, HttpRequest r) => Own(r, store, paxId, p =>
            Results.Json(body.Select(a => SetAttribute(store, p, Attribute(a), "profile")).ToList())));

        app.MapGet(pax + "/communication-preferences-list", (string paxId, HttpRequest r) => Own(r, store, paxId, p => Results.Json(p.Preferences)));
        app.MapPut(pax + "/communication-preferences/{id:int}", (string paxId, int id, ProfilePreference body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var preference = p.Preferences.FirstOrDefault(x => x.Id == id);
            if (preference == null)
                return Errors(404, ("id", "NOT_FOUND", "There is no such preference."));
            if (body.StatusTypeCode != "OPT_IN" && body.StatusTypeCode != "OPT_OUT")
                return StatusError();
            preference.StatusTypeCode = body.StatusTypeCode;
            return Results.Json(preference);
        }));
        // The app's path ends with a blank, which arrives as a trailing slash or as "%20".
        app.MapPost(pax + "/communication-preferences/{blank?}", (string paxId, ProfilePreference body, HttpRequest r) => Own(r, store, paxId, p =>
        {
            var category = store.Seed("communication-preferences.json").AsArray()
                .FirstOrDefault(c => c["eventCommunicationCategoryCode"]?.ToString() == body.EventCommunicationCategoryCode);
            if (category == null)
                return Errors(400, ("eventCommunicationCategoryCode", "UNKNOWN_CATEGORY", "There is no such communication category."));
            if (p.Preferences.Any(x => x.EventCommunicationCategoryCode == body.EventCommunicationCategoryCode))
                return Errors(409, ("eventCommunicationCategoryCode", "ALREADY_EXISTS", "This preference already exists; update it instead."));
            if (body.StatusTypeCode != "OPT_IN" && body.StatusTypeCode != "OPT_OUT")
                return StatusError();
            var preference = new ProfilePreference
            {
                Id = (int)++store.LastId,
                PaxId = p.PaxId,
                EventCommunicationId = (int)category["eventCommunicationId"],
                EventCommunicationCategoryCode = body.EventCommunicationCategoryCode,
                StatusTypeCode = body.StatusTypeCode,
                DisplayName = category["displayName"]?.ToString()
            };
            p.Preferences.Add(preference);
            return Results.Json(preference);
        }));

        // The picture: uploaded as the form field "Image"; served by its address without a token,
        // as the app's image views ask for it (the size asked for is not applied).
        app.MapPost(pax + "/profile-picture", async (string paxId, HttpRequest r) =>
        {
            var image = r.HasFormContentType ? (await r.ReadFormAsync()).Files["Image"] : null;
            if (image == null || image.Length == 0 || image.ContentType?.StartsWith("image/") != true)
                return Errors(400, ("Image", "INVALID_IMAGE", "Please send a picture."));
            using var bytes = new MemoryStream();
            await image.CopyToAsync(bytes);
            return Own(r, store, paxId, p =>
            {
                (p.Picture, p.PictureType) = (bytes.ToArray(), image.ContentType);
                return Results.Ok();
            });
        });
        app.MapGet(pax + "/profile-picture", (long paxId) =>
        {
            var p = store.ById(paxId);
            return p?.Picture == null ? Errors(404, ("paxId", "NOT_FOUND", "There is no picture.")) : Results.File(p.Picture, p.PictureType);
        });

        // The one-time profile check: the profile in one piece, read and written.
        app.MapGet("/api/rest/consumer-verify-profile/~", (HttpRequest r) => Own(r, store, "~", VerifyProfile));
        app.MapPut("/api/rest/consumer-verify-profile/~", (JsonObject body, HttpRequest r) => Own(r, store, "~", p =>
        {
            var errors = new List<(string, string, string)>();
            if (Text(body["firstName"]).Length == 0) errors.Add(("firstName", "REQUIRED", "Please enter your first name."));
            if (Text(body["lastName"]).Length == 0) errors.Add(("lastName", "REQUIRED", "Please enter your last name."));
            if (!FiveDigits.IsMatch(Text(body["zipCode"]))) errors.Add(("zipCode", "INVALID_ZIP", "Please enter a valid 5-digit ZIP code."));
            if (!TenDigits.IsMatch(Text(body["mobilePhone"]))) errors.Add(("mobilePhone", "INVALID_PHONE", "Please enter a valid 10-digit mobile number."));
            var dobError = DateOfBirthError(Text(body["dobData"]));
            if (dobError != null) errors.Add(("dobData", "INVALID_DOB", dobError));
            if (errors.Count > 0)
                return Errors(400, errors.ToArray());

            (p.FirstName, p.LastName) = (Text(body["firstName"]), Text(body["lastName"]));
            var phone = p.Phones.FirstOrDefault();
            if (phone == null)
                p.Phones.Add(phone = new ProfilePhone { PhoneId = (int)++store.LastId, PaxId = p.PaxId, PhoneTypeCode = "HOME", Preferred = "Y" });
            phone.Phone = Text(body["mobilePhone"]);
            if (p.Addresses.Count == 0)
                p.Addresses.Add(new JsonObject { ["addressId"] = (int)++store.LastId, ["paxId"] = p.PaxId, ["countryCode"] = "US", ["addressTypeCode"] = "HOME" });
            p.Addresses[0]["zip"] = Text(body["zipCode"]);
            var dob = DateTime.Parse(Text(body["dobData"]));
            SetAttribute(store, p, new ProfileAttribute { Name = "DOB", Data = dob.ToString("yyyy-MM-dd"), Date = dob.ToString("yyyy-MM-dd'T'00:00:00.000'Z'") }, "Enrollment");
            SetAttribute(store, p, new ProfileAttribute { Name = "Gender", Data = Text(body["gender"]) }, "Enrollment");
            SetAttribute(store, p, new ProfileAttribute { Name = "Authorize_SMS", Data = Text(body["authorizeSms"]).ToLowerInvariant() }, "Enrollment");
            return VerifyProfile(p);
        }));

        // The password (the one sign-in checks from then on) and the account itself.
        app.MapPut("/api/rest/users/~/password", (JsonObject body, HttpRequest r) => Own(r, store, "~", p =>
        {
            string old = body["oldPassword"]?.ToString(), password = body["newPassword"]?.ToString() ?? "";
            if (old != p.Password)
                return Errors(400, ("oldPassword", "INVALID_PASSWORD", "The current password is not correct."));
            if (WeakPassword(password))
                return Errors(400, ("newPassword", "INVALID_PASSWORD", PasswordRule));
            if (password == old)
                return Errors(400, ("newPassword", "SAME_PASSWORD", "The new password must differ from the current one."));
            p.Password = password;
            return Results.Ok();
        }));
        app.MapDelete("/api/rest/users/~", (HttpRequest r) => Own(r, store, "~", p =>
        {
            store.Participants.Remove(p);
            foreach (var token in store.Tokens.Where(t => t.Value == p.PaxId).Select(t => t.Key).ToList())
                store.Tokens.Remove(token);
            return Results.Json(new { authToken = (string)null });
        }));
    }

    /// <summary>Runs the work for the signed-in participant when the path names them (or ~), under
    /// the store's lock; what changes is saved.</summary>
    static IResult Own(HttpRequest request, Store store, string paxId, Func<Participant, IResult> work)
    {
        var p = Auth(request, store);
        if (p == null)
            return NotSignedIn();
        if (paxId != "~" && paxId != p.PaxId.ToString())
            return Errors(403, ("paxId", "FORBIDDEN", "This is not the signed-in participant."));
        IResult result;
        lock (store) result = work(p);
        if (!HttpMethods.IsGet(request.Method))
            store.Save();
        return result;
    }

    static object Pax(Participant p) => new { paxId = p.PaxId, controlNum = p.ControlNum, firstName = p.FirstName, lastName = p.LastName, paxTypeCode = "PERSON" };

    static object Email(Participant p) => new { paxId = p.PaxId, emailId = p.PaxId, emailAddress = p.Email, emailTypeCode = "HOME", preferred = "Y" };

    static IResult PhoneError() => Errors(400, ("phone", "INVALID_PHONE", "Please enter a valid 10-digit mobile number."));
    static IResult ZipError() => Errors(400, ("zip", "INVALID_ZIP", "Please enter a valid 5-digit ZIP code."));
    static IResult StatusError() => Errors(400, ("statusTypeCode", "INVALID_STATUS", "The status must be OPT_IN or OPT_OUT."));

    /// <summary>The app's attribute items carry data as text and date as text, a date or nothing.</summary>
    static ProfileAttribute Attribute(JsonObject a) => new()
    {
        Id = (int?)a["id"] ?? 0,
        Name = a["name"]?.ToString(),
        Data = a["data"]?.ToString(),
        Date = a["date"]?.ToString(),
        Type = a["type"]?.ToString()
    };

    /// <summary>Changes the participant's attribute with the item's id or, for id 0, its name;
    /// adds it when there is none.</summary>
    static ProfileAttribute SetAttribute(Store store, Participant p, ProfileAttribute item, string type)
    {
        var attribute = p.Attributes.FirstOrDefault(a => item.Id != 0 ? a.Id == item.Id : a.Name == item.Name);
        if (attribute == null)
            p.Attributes.Add(attribute = new ProfileAttribute { Id = (int)++store.LastId, OwnerId = p.PaxId, Name = item.Name, Type = item.Type ?? type });
        (attribute.Data, attribute.Date) = (item.Data, item.Date);
        return attribute;
    }

    static string DateOfBirthError(string data)
    {
        if (!DateTime.TryParse(data, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dob))
            return "Please enter a valid date of birth.";
        return dob > DateTime.Today.AddYears(-18) ? "Program members must be at least 18 years old." : null;
    }

    /// <summary>Fields the participant lacks are left out (the app reads dobDate as a date).</summary>
    static IResult VerifyProfile(Participant p)
    {
        var dob = p.Attributes.FirstOrDefault(a => a.Name == "DOB");
        return Results.Json(new
        {
            id = p.PaxId,
            firstName = p.FirstName,
            lastName = p.LastName,
            gender = Attr(p, "Gender"),
            emailAddress = p.Email,
            zipCode = p.Addresses.FirstOrDefault()?["zip"]?.ToString(),
            mobilePhone = p.Phones.FirstOrDefault()?.Phone,
            dobDate = dob?.Date,
            dobData = dob?.Data,
            authorizeSms = Attr(p, "Authorize_SMS") ?? "false"
        }, new System.Text.Json.JsonSerializerOptions(Web) { DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull });
    }

    /// <summary>The data of the participant's attribute of that name, or null.</summary>
    static string Attr(Participant p, string name) => p.Attributes.FirstOrDefault(a => a.Name == name)?.Data;

    static string Text(JsonNode node) => node?.ToString()?.Trim() ?? "";

    static bool WeakPassword(string password)
        => password.Length < 10 || !password.Any(char.IsUpper) || !password.Any(char.IsLower) || !password.Any(char.IsDigit) || password.All(char.IsLetterOrDigit);

    const string PasswordRule = "The password needs at least 10 characters, an uppercase and a lowercase letter, a number and a special character.";
}
