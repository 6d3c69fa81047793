using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using SkiaSharp;
using TalroNor.Backend;
using TalroNor.Host;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZalteRio.Commons;

namespace TalroNor.Tests.Profile
{
    // Jobs 23 to 27 and 29 through the host: the profile's personal information and picture, more
    // about me, communication preferences, e-mail, password and account deletion.
    public class ProfileJobTests
    {
        private static readonly HttpClient Web = new HttpClient();

        private static Participant NewParticipant()
        {
            var store = Phone.Server;
            lock (store)
            {
                var id = ++store.LastId;
                var p = new Participant
                {
                    PaxId = id, Email = $"pat{id}@example.com", Password = "Welcome#2024", FirstName = "Pat", LastName = "Reyes",
                    EnrollDate = "2022-03-01T10:00:00.000Z", LastLogin = DateTime.UtcNow,
                    Phones = { new ProfilePhone { PhoneId = (int)++store.LastId, PaxId = id, Phone = "2125550142", PhoneTypeCode = "HOME", Preferred = "Y" } },
                    Addresses = { new JsonObject { ["addressId"] = ++store.LastId, ["zip"] = "10001", ["countryCode"] = "US", ["addressTypeCode"] = "HOME" } },
                    Attributes =
                    {
                        new ProfileAttribute { Id = (int)++store.LastId, OwnerId = id, Type = "Enrollment", Name = "DOB", Data = "1985-04-12", Date = "1985-04-12T00:00:00.000Z" },
                        new ProfileAttribute { Id = (int)++store.LastId, OwnerId = id, Type = "profile", Name = "PROFQ2_A1", Data = "true" }
                    }
                };
                store.Participants.Add(p);
                return p;
            }
        }

        /// <summary>Signs in on a new phone and opens the profile from the header.</summary>
        private static HostApp Open(Participant p, string password = "Welcome#2024")
        {
            var phone = Phone.Open();
            phone.Run("tap SIGN IN");
            phone.Run("type Email Address " + p.Email);
            phone.Run("type Password " + password);
            phone.Run("tap Submit");
            Assert.Contains("== Page ProfilePage", phone.Run("tap GoToMyProfileCommand"));
            return phone;
        }

        private static bool SignsIn(string email, string password)
            => Web.PostAsync(Api.BASE_URL + "/api/rest/authenticate/login", new StringContent($"{{\"userName\":\"CNS:{email}\",\"password\":\"{password}\"}}", Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode;

        /// <summary>The communication switches (the unnamed ones, in their order), as a tap turns them.</summary>
        private static readonly string[] Preferences = { "SwitchTreatment", "SwitchOffers", "SwitchRewards" };

        private static void Turn(HostApp phone, int index) => phone.Run("toggle " + Preferences[index]);

        [Fact]
        public void Personal_information_is_checked_saved_and_read_back_and_the_picture_uploaded_is_served()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                Assert.Contains("Label: Please enter your ZIP code.", phone.Run("type ZIP code 123"));
                Assert.Contains("Label: Please enter a valid mobile number.", phone.Run("type Mobile number 555"));
                phone.Run("type First name Patty");
                phone.Run("type ZIP code 94105");
                phone.Run("type Mobile number 415-555-0123");
                phone.Run("pick Date of birth 1986-05-20");
                Assert.Contains("Label: Your personal information has been saved.", phone.Run("tap Save"));
                Assert.Equal(("Patty", "4155550123", "94105"), (p.FirstName, p.Phones[0].Phone, p.Addresses[0]["zip"].ToString()));
                Assert.Equal("1986-05-20T00:00:00.000Z", p.Attributes.Single(a => a.Name == "DOB").Date);

                var picture = Path.Combine(phone.DeviceFolder, "me.png");
                using (var bitmap = new SKBitmap(40, 30)) { bitmap.Erase(SKColors.Teal); File.WriteAllBytes(picture, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray()); }
                phone.Run("tap CLOSE");
                phone.Run("photo " + picture);
                Assert.Contains("[Camera] [Gallery] [Cancel]", phone.Run("tap UploadProfilePicCommand"));
                var url = phone.Run("answer Gallery").Split('\n').First(l => l.StartsWith("Image: ") && l.Contains("size=100")).Substring(7).Trim();
                var served = Web.GetAsync(url).Result;
                Assert.Equal("image/png", served.Content.Headers.ContentType.MediaType);
                Assert.Equal(p.Picture, served.Content.ReadAsByteArrayAsync().Result);
            }
            finally { phone.Stop(); }

            phone = Open(p);
            try
            {
                var screen = phone.Run("show");
                foreach (var line in new[] { "Entry First name: Patty", "Entry ZIP code: 94105", "Entry Mobile number: 4155550123", "DatePicker Date of birth: 05 / 20 / 1986" })
                    Assert.Contains(line, screen);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void More_about_me_answers_merge_into_the_attributes_and_read_back()
        {
            var p = NewParticipant();
            var answered = p.Attributes.Single(a => a.Name == "PROFQ2_A1").Id;
            var phone = Open(p);
            try
            {
                Assert.Contains("CheckBox To look younger: on", phone.Run("tap TapOnMoreAboutMeCommand"));
                phone.Run("toggle Yes");
                phone.Run("toggle To look more attractive");
                phone.Run("toggle Hair color at a salon");
                phone.Run("type Number of visits in the last 12 months 2");
                Assert.Contains("Label: Your answers have been saved.", phone.Run("tap Save"));
                phone.Run("tap CLOSE");
                phone.Run("toggle Microdermabrasion");
                phone.Run("tap Save");

                string Data(string name) => p.Attributes.Single(a => a.Name == name).Data;
                // Answers already kept are changed in place; new ones are added once, next to the enrolment's.
                Assert.Equal(answered, p.Attributes.Single(a => a.Name == "PROFQ2_A1").Id);
                Assert.Equal(p.Attributes.Count, p.Attributes.Select(a => a.Name).Distinct().Count());
                Assert.Equal(("True", "true", "true", "true", "2"), (Data("PROFQ1_A1"), Data("PROFQ2_A2"), Data("PROFQ5_A1"), Data("PROFQ5_A3"), Data("PROFQ4_A1")));
                Assert.Equal(("false", "1985-04-12", "Enrollment"), (Data("PROFQ3_A1"), Data("DOB"), p.Attributes.Single(a => a.Name == "DOB").Type));
            }
            finally { phone.Stop(); }

            phone = Open(p);
            try
            {
                var screen = phone.Run("tap TapOnMoreAboutMeCommand");
                foreach (var line in new[] { "CheckBox Yes: on", "CheckBox To look more attractive: on", "CheckBox Microdermabrasion: on", "Entry Number of visits in the last 12 months: 2" })
                    Assert.Contains(line, screen);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Communication_preferences_are_created_then_updated_and_read_back()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                phone.Run("tap TapOnCommPrefCommand");
                Turn(phone, 1);
                Turn(phone, 2);
                Assert.Equal(3, phone.Run("tap Cancel").Split('\n').Count(l => l.StartsWith("Switch Switch") && l.EndsWith(": on")));
                Turn(phone, 1);
                Assert.Contains("Label: Your communication preferences have been saved.", phone.Run("tap Save"));
                phone.Run("tap CLOSE");
                var created = p.Preferences.Select(x => x.Id).ToList();
                Turn(phone, 0);
                phone.Run("tap Save");
                Assert.Equal(created, p.Preferences.Select(x => x.Id).ToList());
                Assert.Equal(new[] { "STATUS_NOTIFICATION OPT_OUT", "PROGRAM_UPDATES OPT_OUT", "REWARDS_AND_REMINDERS OPT_IN" },
                    p.Preferences.Select(x => x.EventCommunicationCategoryCode + " " + x.StatusTypeCode));
            }
            finally { phone.Stop(); }

            phone = Open(p);
            try
            {
                var switches = phone.Run("tap TapOnCommPrefCommand").Split('\n').Where(l => l.StartsWith("Switch Switch")).Select(l => l.Trim());
                Assert.Equal(new[] { "Switch SwitchTreatment: off", "Switch SwitchOffers: off", "Switch SwitchRewards: on" }, switches);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void The_new_email_and_password_are_the_ones_to_sign_in_with()
        {
            var p = NewParticipant();
            var old = p.Email;
            var phone = Open(p);
            try
            {
                phone.Run("tap Change email");
                phone.Run("type New email ann@example.com");
                Assert.Contains("Label: An error occurred. Please try again.", phone.Run("tap Update"));
                phone.Run("tap OK");
                phone.Run("type New email new." + old);
                Assert.Contains("you will need to select a new email address", phone.Run("tap Update"));
                Assert.Contains("Entry Email address: new." + old, phone.Run("tap OK"));

                phone.Run("tap Change password");
                phone.Run("type Current password Wrong#20245");
                Assert.Contains("RadioButton Minimum of 10 characters: off", phone.Run("type New password Sh#1rt"));
                phone.Run("type New password Brand#New2025");
                phone.Run("type Confirm password Brand#New2025");
                Assert.Contains("Label: An error occurred. Please try again.", phone.Run("tap Update"));
                phone.Run("tap OK");
                phone.Run("type Current password Welcome#2024");
                Assert.Contains("Label: Your password has been changed.", phone.Run("tap Update"));
            }
            finally { phone.Stop(); }

            Assert.Equal((true, false, false), (SignsIn("new." + old, "Brand#New2025"), SignsIn("new." + old, "Welcome#2024"), SignsIn(old, "Brand#New2025")));
        }

        [Fact]
        public void A_deleted_account_is_signed_out_and_cannot_sign_in()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                Assert.Contains("Are you sure you want to delete your account?", phone.Run("tap Delete my account"));
                Assert.Contains("== Page ProfilePage", phone.Run("answer CANCEL"));
                Assert.Contains(p, Phone.Server.Participants);
                phone.Run("tap Delete my account");
                Assert.Contains("== Page Login", phone.Run("answer DELETE"));
                Assert.DoesNotContain(p, Phone.Server.Participants);
            }
            finally { phone.Stop(); }

            Assert.False(SignsIn(p.Email, "Welcome#2024"));
        }

        [Fact]
        public void Biometric_sign_in_is_turned_on_only_after_the_password_and_the_finger()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                Assert.Contains("== Popup PasswordConfirmationPopup", phone.Run("toggle BioToggle"));
                phone.Run("type Password Wrong#20245");
                Assert.Contains("Label: The email address or password you entered is incorrect.", phone.Run("tap Submit"));
                phone.Run("finger yes");
                phone.Run("type Password Welcome#2024");
                var screen = phone.Run("tap Submit");
                Assert.DoesNotContain("== Popup", screen);
                Assert.Contains("Switch BioToggle: on", screen);
                Assert.Equal(("True", p.Email, "Welcome#2024"), (SecureStorage.GetAsync("enableBiometrics").Result, SecureStorage.GetAsync("biometricsUser").Result, SecureStorage.GetAsync("biometricsPassword").Result));

                phone.Run("toggle BioToggle");
                Assert.Equal("False", SecureStorage.GetAsync("enableBiometrics").Result);
                phone.Run("toggle BioToggle");
                Assert.Contains("Switch BioToggle: off", phone.Run("tap Cancel"));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void The_server_refuses_what_the_profile_rules_refuse()
        {
            Phone.Open().Stop();
            var p = NewParticipant();
            var other = NewParticipant();
            var token = Phone.Server.NewToken(p);
            int Send(HttpMethod method, string path, string json)
            {
                var request = new HttpRequestMessage(method, Api.BASE_URL + "/api/rest" + path) { Content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json") };
                request.Headers.Add("Auth-Token", token);
                return (int)Web.SendAsync(request).Result.StatusCode;
            }
            Assert.Equal(400, Send(HttpMethod.Put, $"/participants/{p.PaxId}/addresses/HOME", "{\"zip\":\"1234\"}"));
            Assert.Equal(400, Send(HttpMethod.Put, $"/participants/{p.PaxId}/phones/HOME", "{\"phone\":\"555-0100\"}"));
            Assert.Equal(400, Send(HttpMethod.Put, $"/participants/{p.PaxId}/attributes/list/Enrollment", $"[{{\"name\":\"DOB\",\"data\":\"{DateTime.Today.AddYears(-17):yyyy-M-d}\"}}]"));
            Assert.Equal(400, Send(HttpMethod.Put, $"/participants/{p.PaxId}/emails/HOME", $"{{\"emailAddress\":\"{other.Email}\"}}"));
            Assert.Equal(400, Send(HttpMethod.Put, "/users/~/password", "{\"oldPassword\":\"Welcome#2024\",\"newPassword\":\"alllowercase#1\"}"));
            Assert.Equal(403, Send(HttpMethod.Get, $"/participants/{other.PaxId}", null));
            Assert.Equal(200, Send(HttpMethod.Post, $"/participants/{p.PaxId}/communication-preferences/%20", $"{{\"paxId\":{p.PaxId},\"eventCommunicationCategoryCode\":\"PROGRAM_UPDATES\",\"statusTypeCode\":\"OPT_IN\"}}"));
            Assert.Equal(409, Send(HttpMethod.Post, $"/participants/{p.PaxId}/communication-preferences/", $"{{\"paxId\":{p.PaxId},\"eventCommunicationCategoryCode\":\"PROGRAM_UPDATES\",\"statusTypeCode\":\"OPT_OUT\"}}"));
            Assert.Equal(("10001", "Welcome#2024", "OPT_IN"), (p.Addresses[0]["zip"].ToString(), p.Password, p.Preferences.Single().StatusTypeCode));
        }
    }
}
