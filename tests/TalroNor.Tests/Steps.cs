using System;
using System.Linq;
using Prism.Ioc;
using Prism.Navigation;
using TalroNor.Backend;
using TalroNor.Host;
using Xamarin.Essentials;

namespace TalroNor.Tests
{
    /// <summary>The steps the tests share: a new participant, commands in a row, signing in through
    /// the app, the app on a page of a signed-in participant, a restart.</summary>
    public static class Steps
    {
        /// <summary>A new participant (password Welcome#2024, a preferred home phone), changed as given.</summary>
        public static Participant Member(Action<Participant> set = null)
        {
            var store = Phone.Server;
            lock (store)
            {
                var id = ++store.LastId;
                var p = new Participant
                {
                    PaxId = id, ControlNum = "SAM" + id, Email = $"sam{id}@example.com", Password = "Welcome#2024", FirstName = "Sam", LastName = "Diaz", LastLogin = DateTime.UtcNow,
                    Phones = { new ProfilePhone { PhoneId = (int)++store.LastId, PaxId = id, Phone = "2125550142", PhoneTypeCode = "HOME", Preferred = "Y" } }
                };
                set?.Invoke(p);
                store.Participants.Add(p);
                return p;
            }
        }

        /// <summary>Runs the commands and returns the last screen.</summary>
        public static string Run(HostApp phone, params string[] commands)
        {
            var screen = "";
            foreach (var command in commands)
                screen = phone.Run(command);
            return screen;
        }

        /// <summary>Runs the commands given, then signs in on the Login page.</summary>
        public static string SignInAs(HostApp phone, Participant p, params string[] before)
            => Run(phone, before.Concat(new[] { "type Email Address " + p.Email, "type Password Welcome#2024", "tap Submit" }).ToArray());

        public static void On(HostApp phone, Action<HostApp> job)
        {
            try { job(phone); }
            finally { phone.Stop(); }
        }

        /// <summary>The app started again on the same phone.</summary>
        public static HostApp Reopen(HostApp phone)
        {
            phone.Stop();
            return HostApp.Start(phone.BackendUrl, phone.DeviceFolder);
        }

        /// <summary>The app (on a new phone unless one is given) on the page of the path, for a
        /// participant signed in: the session made on the server and the device as a sign-in leaves it.</summary>
        public static HostApp OpenAt(Participant p, string path, NavigationParameters parameters = null, HostApp phone = null)
        {
            phone = phone ?? Phone.Open();
            SecureStorage.SetAsync("authToken", Phone.Server.NewToken(p)).Wait();
            SecureStorage.SetAsync("paxId", p.PaxId.ToString()).Wait();
            phone.Ui.Invoke(() =>
            {
                phone.App.Container.Resolve<CORE.Interfaces.IMyProfileService>().PaxId = p.PaxId.ToString();
                phone.App.Container.Resolve<INavigationService>().NavigateAsync(path, parameters);
            });
            phone.Ui.WaitIdle();
            return phone;
        }
    }
}
