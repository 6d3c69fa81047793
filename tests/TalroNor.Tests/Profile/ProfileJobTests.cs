/*
 * Signs a participant, made directly in the server's store, into a fresh phone, drives the profile
 * pages with host commands, and checks both the screen each command returns and the same
 * participant object as the server changes it. Most tests then stop that phone and open a new one,
 * so the values shown must come back from the server, not from the first phone's memory. Every
 * phone is stopped in a finally block, also when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using SkiaSharp;
using TalroNor.Backend;
using TalroNor.Host;
using Xamarin.Essentials;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Profile
{
    // Through the host: the profile's personal information and picture, more
    // about me, communication preferences, e-mail, password and account deletion.
    public class ProfileJobTests
    {
        /// <summary>
        /// One client for the whole class, used only to fetch the picture URL the app shows.
        /// </summary>
        private static readonly HttpClient Web = new HttpClient();

        /// <summary>A participant enrolled with a ZIP code, a birthday and one answer about them.</summary>
        private static Participant NewParticipant() => Member(p =>
        {
            // Reading Server starts the backend if needed; LastId is bumped before each use so
            // every address and attribute gets a new id.
            var store = Phone.Server;
            p.EnrollDate = "2022-03-01T10:00:00.000Z";
            p.Addresses.Add(new JsonObject { ["addressId"] = ++store.LastId, ["zip"] = "10001", ["countryCode"] = "US", ["addressTypeCode"] = "HOME" });
            // The DOB is an Enrollment attribute and PROFQ2_A1 a profile answer already true; the
            // More about me test checks that both keep their type and id through its saves.
            p.Attributes.Add(new ProfileAttribute { Id = (int)++store.LastId, OwnerId = p.PaxId, Type = "Enrollment", Name = "DOB", Data = "1985-04-12", Date = "1985-04-12T00:00:00.000Z" });
            p.Attributes.Add(new ProfileAttribute { Id = (int)++store.LastId, OwnerId = p.PaxId, Type = "profile", Name = "PROFQ2_A1", Data = "true" });
        });

        /// <summary>Signs in on a new phone and opens the profile from the header.</summary>
        private static HostApp Open(Participant p)
        {
            var phone = Phone.Open();
            SignInAs(phone, p, "tap SIGN IN");
            // The header's profile command must land on ProfilePage before any test goes on.
            Assert.Contains("== Page ProfilePage", phone.Run("tap GoToMyProfileCommand"));
            return phone;
        }

        [Fact]
        public void Personal_information_is_checked_saved_and_read_back_and_the_picture_uploaded_is_served()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                // Each bad value shows its message while it is typed, before Save.
                Assert.Contains("Label: Please enter your ZIP code.", phone.Run("type ZIP code 123"));
                Assert.Contains("Label: Please enter a valid mobile number.", phone.Run("type Mobile number 555"));
                phone.Run("type First name Patty");
                phone.Run("type ZIP code 94105");
                phone.Run("type Mobile number 415-555-0123");
                phone.Run("pick Date of birth 1986-05-20");
                // Saving finishes later than the tap returns: the screen is read again after three
                // seconds and echoed to the error stream, and the saved message is looked for
                // there.
                var sv = phone.Run("tap Save"); System.Threading.Thread.Sleep(3000); sv = phone.Run("show"); System.Console.Error.WriteLine("SCREEN\n" + sv);
                Assert.Contains("Label: Your personal information has been saved.", sv);
                // The mobile is kept as digits only, and the ZIP lands in the first address's
                // JSON.
                Assert.Equal(("Patty", "4155550123", "94105"), (p.FirstName, p.Phones[0].Phone, p.Addresses[0]["zip"].ToString()));
                // The picked birthday is stored as midnight UTC in the DOB attribute's Date.
                Assert.Equal("1986-05-20T00:00:00.000Z", p.Attributes.Single(a => a.Name == "DOB").Date);

                var picture = Path.Combine(phone.DeviceFolder, "me.png");
                // A 40 by 30 teal PNG written into the phone's device folder.
                using (var bitmap = new SKBitmap(40, 30)) { bitmap.Erase(SKColors.Teal); File.WriteAllBytes(picture, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray()); }
                phone.Run("tap CLOSE");
                // Queues the file as the next photo the camera or gallery hands back.
                phone.Run("photo " + picture);
                // Uploading first asks for the source with three choices.
                Assert.Contains("[Camera] [Gallery] [Cancel]", phone.Run("tap UploadProfilePicCommand"));
                // Keeps the URL from the Image line whose address asks for size=100, dropping the
                // seven characters of "Image: ".
                var url = phone.Run("answer Gallery").Split('\n').First(l => l.StartsWith("Image: ") && l.Contains("size=100")).Substring(7).Trim();
                var served = Web.GetAsync(url).Result;
                Assert.Equal("image/png", served.Content.Headers.ContentType.MediaType);
                // The server serves exactly the bytes it stored as the participant's picture.
                Assert.Equal(p.Picture, served.Content.ReadAsByteArrayAsync().Result);
            }
            finally { phone.Stop(); }

            // A new phone signs in again, so what it shows is read from the server.
            phone = Open(p);
            try
            {
                var screen = phone.Run("show");
                // The date reads back in the picker's month / day / year form.
                foreach (var line in new[] { "Entry First name: Patty", "Entry ZIP code: 94105", "Entry Mobile number: 4155550123", "DatePicker Date of birth: 05 / 20 / 1986" })
                    Assert.Contains(line, screen);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void A_member_with_no_birthday_on_record_saves_a_new_name()
        {
            // Only an address is added, so no DOB attribute exists when Save runs.
            var p = Member(m => m.Addresses.Add(new JsonObject { ["addressId"] = ++Phone.Server.LastId, ["zip"] = "10001", ["countryCode"] = "US", ["addressTypeCode"] = "HOME" }));
            var phone = Open(p);
            try
            {
                phone.Run("type First name Patty");
                phone.Run("pick Date of birth 1986-05-20");
                Assert.Contains("Label: Your personal information has been saved.", phone.Run("tap Save"));
                Assert.Equal("Patty", p.FirstName);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void More_about_me_answers_merge_into_the_attributes_and_read_back()
        {
            var p = NewParticipant();
            // The id of the answer already on record, compared after the saves.
            var answered = p.Attributes.Single(a => a.Name == "PROFQ2_A1").Id;
            var phone = Open(p);
            try
            {
                // The stored PROFQ2_A1 answer shows as this check box turned on.
                Assert.Contains("CheckBox To look younger: on", phone.Run("tap TapOnMoreAboutMeCommand"));
                phone.Run("toggle Yes");
                phone.Run("toggle To look more attractive");
                phone.Run("toggle Hair color at a salon");
                phone.Run("type Number of visits in the last 12 months 2");
                Assert.Contains("Label: Your answers have been saved.", phone.Run("tap Save"));
                // After the saved message is closed, one more answer is toggled and saved, so the
                // merge runs twice.
                phone.Run("tap CLOSE");
                phone.Run("toggle Microdermabrasion");
                phone.Run("tap Save");

                string Data(string name) => p.Attributes.Single(a => a.Name == name).Data;
                // Answers already kept are changed in place; new ones are added once, next to the enrolment's.
                Assert.Equal(answered, p.Attributes.Single(a => a.Name == "PROFQ2_A1").Id);
                // No name appears twice, so neither save added a duplicate attribute.
                Assert.Equal(p.Attributes.Count, p.Attributes.Select(a => a.Name).Distinct().Count());
                // Yes is kept as True with a capital, the other boxes as true, and the number of
                // visits as text.
                Assert.Equal(("True", "true", "true", "true", "2"), (Data("PROFQ1_A1"), Data("PROFQ2_A2"), Data("PROFQ5_A1"), Data("PROFQ5_A3"), Data("PROFQ4_A1")));
                // An unanswered box is saved as false, and the enrolment's DOB keeps both its
                // value and its Enrollment type.
                Assert.Equal(("false", "1985-04-12", "Enrollment"), (Data("PROFQ3_A1"), Data("DOB"), p.Attributes.Single(a => a.Name == "DOB").Type));
            }
            finally { phone.Stop(); }

            phone = Open(p);
            try
            {
                var screen = phone.Run("tap TapOnMoreAboutMeCommand");
                // The second phone shows the answers from both saves.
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
                phone.Run("toggle SwitchOffers");
                phone.Run("toggle SwitchRewards");
                // Cancel drops the two toggles: all three switches are on again, as they were
                // before any preference was kept.
                Assert.Equal(3, phone.Run("tap Cancel").Split('\n').Count(l => l.StartsWith("Switch Switch") && l.EndsWith(": on")));
                // Only Offers turned off is saved, which creates the preferences.
                phone.Run("toggle SwitchOffers");
                Assert.Contains("Label: Your communication preferences have been saved.", phone.Run("tap Save"));
                phone.Run("tap CLOSE");
                // Ids of the created preferences, which the next save must keep.
                var created = p.Preferences.Select(x => x.Id).ToList();
                phone.Run("toggle SwitchTreatment");
                phone.Run("tap Save");
                Assert.Equal(created, p.Preferences.Select(x => x.Id).ToList());
                // The two opt-outs and one opt-in match Treatment and Offers turned off and
                // Rewards left on, as the second phone shows below.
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
                // An address the server already has is refused with the general error message.
                phone.Run("type New email ann@example.com");
                Assert.Contains("Label: An error occurred. Please try again.", phone.Run("tap Update"));
                phone.Run("tap OK");
                phone.Run("type New email new." + old);
                // A free address is accepted; OK then shows it in the profile's e-mail field.
                Assert.Contains("you will need to select a new email address", phone.Run("tap Update"));
                Assert.Contains("Entry Email address: new." + old, phone.Run("tap OK"));

                phone.Run("tap Change password");
                // A wrong current password, kept for the first attempt.
                phone.Run("type Current password Wrong#20245");
                // Six characters: the length rule turns off as the new password is typed.
                Assert.Contains("RadioButton Minimum of 10 characters: off", phone.Run("type New password Sh#1rt"));
                phone.Run("type New password Brand#New2025");
                phone.Run("type Confirm password Brand#New2025");
                // The server refuses the wrong current password with the general message.
                Assert.Contains("Label: An error occurred. Please try again.", phone.Run("tap Update"));
                phone.Run("tap OK");
                // The password the test participant signs in with.
                phone.Run("type Current password Welcome#2024");
                Assert.Contains("Label: Your password has been changed.", phone.Run("tap Update"));
            }
            finally { phone.Stop(); }

            // Checked on the server's record after the phone has stopped.
            Assert.Equal(("new." + old, "Brand#New2025"), (p.Email, p.Password));
        }

        [Fact]
        public void A_deleted_account_is_signed_out_and_cannot_sign_in()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                Assert.Contains("Are you sure you want to delete your account?", phone.Run("tap Delete my account"));
                // CANCEL leaves the profile open and the participant on the server.
                Assert.Contains("== Page ProfilePage", phone.Run("answer CANCEL"));
                Assert.Contains(p, Phone.Server.Participants);
                phone.Run("tap Delete my account");
                // DELETE removes the participant and signs out to the login page.
                Assert.Contains("== Page Login", phone.Run("answer DELETE"));
                Assert.DoesNotContain(p, Phone.Server.Participants);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void Biometric_sign_in_is_turned_on_only_after_the_password_and_the_finger()
        {
            var p = NewParticipant();
            var phone = Open(p);
            try
            {
                // Turning the switch on first asks for the password in a popup.
                Assert.Contains("== Popup PasswordConfirmationPopup", phone.Run("toggle BioToggle"));
                phone.Run("type Password Wrong#20245");
                // A wrong password shows the sign-in error.
                Assert.Contains("Label: The email address or password you entered is incorrect.", phone.Run("tap Submit"));
                // Lets the next fingerprint check succeed; the answer is used up by that one
                // check.
                phone.Run("finger yes");
                phone.Run("type Password Welcome#2024");
                var screen = phone.Run("tap Submit");
                Assert.DoesNotContain("== Popup", screen);
                Assert.Contains("Switch BioToggle: on", screen);
                // The flag, e-mail and password are kept in secure storage, read here in the same
                // process.
                Assert.Equal(("True", p.Email, "Welcome#2024"), (SecureStorage.GetAsync("enableBiometrics").Result, SecureStorage.GetAsync("biometricsUser").Result, SecureStorage.GetAsync("biometricsPassword").Result));

                phone.Run("toggle BioToggle");
                // Turning it off needs no password and stores False.
                Assert.Equal("False", SecureStorage.GetAsync("enableBiometrics").Result);
                phone.Run("toggle BioToggle");
                // Turning it on again opens the popup; cancelling it leaves the switch off.
                Assert.Contains("Switch BioToggle: off", phone.Run("tap Cancel"));
            }
            finally { phone.Stop(); }
        }
    }
}
