/*
 * Tests where AuthenticationService sends each kind of sign-in answer, with every dependency
 * replaced by a call-recording proxy. Route builds the service, runs one login with a chosen
 * answer and flattens the dialogs and the single navigation call into one string. Two host-phone
 * tests cover links: one from another host and one activation link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Backend;
using TalroNor.Common.Services.Notifications;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Enums;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Enrollment;
using TalroNor.CORE.Interfaces.Storage;
using TalroNor.Interfaces;
using TalroNor.Interfaces.CustomerJourney;
using TalroNor.Services;
using Xamarin.Essentials;
using Xunit;
using ZalteRio.Interfaces;
using ZalteRio.Models.MyProfile;
using ZalteRio.Models.NonAuthentication;
using ZalteRio.Models.RequestObjects;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.SignIn
{
    // Where AuthenticationService routes a sign-in answer, and where links lead.
    public class SignInRulesTests
    {
        /// <summary>A stand-in for a service: records the calls; answers Login as told, else nothing.</summary>
        public class Fake<T> : DispatchProxy
        {
            /// <summary>
            /// Calls are recorded in the order they are made, with the arguments as passed.
            /// </summary>
            public readonly List<(string name, object[] args)> Calls = new List<(string, object[])>();
            /// <summary>
            /// The answer is returned as-is, so null gives a Login task whose result is null.
            /// </summary>
            public object Answer;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                Calls.Add((method.Name, args));
                var type = method.ReturnType;
                // The name is checked before the return type, so Login gets the set answer
                // whatever its signature.
                if (method.Name == "Login") return Task.FromResult((LoginResponse)Answer);
                if (type == typeof(Task)) return Task.CompletedTask;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    var result = type.GetGenericArguments()[0];
                    // Task.FromResult is built through reflection for the task's result type. It
                    // completes with default(T): a new instance for value types and null
                    // otherwise.
                    return typeof(Task).GetMethod("FromResult").MakeGenericMethod(result).Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
                }
                // Synchronous methods return their type's default value; void methods return null.
                return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }

        private static T F<T>(out Fake<T> fake) where T : class
        {
            // The proxy DispatchProxy.Create returns is a Fake<T> that also implements T, so
            // casting it through object exposes the recorder.
            var proxy = DispatchProxy.Create<T, Fake<T>>();
            fake = (Fake<T>)(object)proxy;
            return proxy;
        }

        private static T F<T>() where T : class => F<T>(out _);

        /// <summary>Signs in with the answer given and tells where that led.</summary>
        private static string Route(LoginResponse answer)
        {
            // Each call points TALRONOR_DEVICE at a new temporary folder.
            Environment.SetEnvironmentVariable("TALRONOR_DEVICE", Directory.CreateTempSubdirectory("talronor-rules-").FullName);
            // These stored credentials are what ExecuteLogin sends, as the userName check below
            // shows.
            SecureStorage.SetAsync("User", "ann@example.com");
            SecureStorage.SetAsync("Password", "Welcome#2024");
            var service = new AuthenticationService(F<IPushwooshService>(), F<INonAuthentication>(out var server), F<IMyProfileService>(),
                F<IAppNavigationService>(out var navigation), F<ISecureStorageService>(), F<IAppNotificationsService>(), F<IFullProfileService>(),
                F<IPopupMessageService>(), F<INavigationService>(), F<IAppLoggerService>(), F<IBiometricsService>(),
                F<ICustomerMilestoneService>(), F<IEnrollmentService>(), F<ILocalStorageService>());
            server.Answer = answer;
            service.ExecuteLogin(F<INavigationService>(), F<IPageDialogService>(out var dialogs)).Wait();

            // The service sent exactly one server call, a Login, with the stored e-mail prefixed
            // by "CNS:".
            Assert.Equal("CNS:ann@example.com", ((UserLoginCredentials)server.Calls.Single().args[0]).userName);
            // Every answer leads to exactly one navigation call.
            var (name, args) = navigation.Calls.Single();
            // The result string is each dialog's second argument, then the target for NavigateTo
            // or else the method name, then any navigation parameter values. For a null answer
            // this gives "Access Denied /Login".
            return string.Join(" ", dialogs.Calls.Select(c => c.args[1]).Append(name == "NavigateTo" ? args[1] : name)
                .Concat((args.ElementAtOrDefault(2) as Dictionary<string, object>)?.Values ?? Enumerable.Empty<object>()));
        }

        /// <summary>
        /// The answer carries token t1, the given events, no operations and a participant with id
        /// 7.
        /// </summary>
        private static LoginResponse Answer(params string[] events)
            => new LoginResponse { authToken = "t1", userName = "CNS:Ann@example.com", events = events.ToList(), operations = new List<string>(), pax = new PaxDTO { paxId = 7, controlNum = "R7" } };

        // The terms and the profile check are routed as the sign-in job tests show.
        [Fact]
        public void A_sign_in_answer_routes_a_new_user_to_confirmation_others_home_and_no_answer_back_to_Login()
        {
            Assert.Equal("Access Denied /Login", Route(null));

            var newUser = Answer();
            newUser.newUser = true;
            // The parameters hold the e-mail in lower case and the Login flow type, though the
            // answer's userName is capitalised.
            Assert.Equal("/ConfirmationPage ann@example.com " + FlowType.Login, Route(newUser));
            // A new user's token is kept only under abandonAuthToken; no authToken is stored.
            Assert.Equal("t1", SecureStorage.GetAsync("abandonAuthToken").Result);
            Assert.Null(SecureStorage.GetAsync("authToken").Result);

            Assert.Equal("NavigateFromLogin", Route(Answer("WELCOME_LOGIN_EVENT")));
            Assert.True(Preferences.Get("WELCOME_LOGIN_EVENT", false));
            Assert.Equal("NavigateFromLogin", Route(Answer()));
            // This relies on the previous call. The false value read with a default of true proves
            // the preference was stored as false, not left unset.
            Assert.False(Preferences.Get("WELCOME_LOGIN_EVENT", true));
        }

        [Fact]
        public void A_link_of_another_host_is_dropped() => On(Phone.Open(), phone =>
            Assert.Contains("== Page Landing", phone.Run("link https://www.loyalty.example.net/dashboard")));

        [Fact]
        public void An_activation_link_sets_the_first_password_confirms_and_enrols() => On(Phone.Open(), phone =>
        {
            var p = Member(m => { m.PendingConfirmation = true; m.PendingTerms.Add(2); });
            // The reset token is added under the server lock and expires a day from now.
            lock (Phone.Server) Phone.Server.ResetTokens.Add(new ResetToken { Token = "act" + p.PaxId, PaxId = p.PaxId, Expires = DateTime.UtcNow.AddDays(1) });
            Assert.Contains("== Page PasswordPage", phone.Run($"link https://www.loyalty.example/registration?token=act{p.PaxId}"));
            Assert.Contains("== Page Home", Run(phone, "type Password Brand#New2025", "type Confirm password Brand#New2025", "tap Submit"));
            // Setting the first password also clears the pending confirmation and the pending
            // terms.
            Assert.False(p.PendingConfirmation);
            Assert.Empty(p.PendingTerms);
            Assert.Equal("Brand#New2025", p.Password);
        });
    }
}
