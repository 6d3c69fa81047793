/*
 * Records diagnostics, analytics events and app-usage counters. Errors go to the console and to
 * App Center Crashes. AddNavigationEntry and every public AddEvent overload end in the private
 * AddEvent, which sends the event to App Center Analytics and to the IFirebaseAnalytics service
 * from DependencyService. The Log methods keep counts and UTC dates as strings through the
 * SelectFrom and Insert key store, and the Get methods read them back, treating missing or
 * unparsable values as zero or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.Common.Enums;
using TalroNor.CORE.Commons.Pushwoosh;
using TalroNor.CORE.Interfaces;
using TalroNor.Dependencies;
using TalroNorSQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TalroNor.Common.Services.Utils;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Ioc;
using Prism;

namespace TalroNor.Services.Utils
{
    public class AppLoggerService : IAppLoggerService
    {

        public void AddEntry(object entry)
        {
            Console.WriteLine(entry);
        }

        public void AddError(Exception error)
        {
            Console.WriteLine(error);
            Crashes.TrackError(error);
        }

        public void AddNavigationEntry(Screens screen, params string[] formatArgs)
        {
            // Screens.None is skipped. Otherwise the screen's description serves as a format
            // string, so a description "Offer {0}" with the argument "12" is logged as "Offer 12".
            if(screen != Screens.None)
            {
                AddEvent(CustomEvents.NavigatingTo, CustomParameters.Screen, string.Format(screen.GetDescription(), formatArgs));
            }

        }

        public void AddEvent(CustomEvents customEvent, string arg, string value)
        {
            AddEvent(customEvent, new KeyValuePair<string, string>(arg, value));
        }

        public void AddEvent(CustomEvents customEvent, params KeyValuePair<string, string>[] args)
        {
            Dictionary<string, string> dictionaryArgs = null;

            // With no pairs the dictionary stays null, which the private AddEvent sends down the
            // two-argument path rather than the no-properties path.
            if (args != null && args.Length > 0)
            {
                dictionaryArgs = new Dictionary<string, string>();

                foreach (var arg in args)
                {
                    // A repeated key makes Dictionary.Add throw. This loop runs before the try in
                    // the private AddEvent, so that exception reaches the caller.
                    dictionaryArgs.Add(arg.Key, arg.Value);
                }
            }

            AddEvent(customEvent.GetDescription(), dictionaryArgs);
        }

        public void AddEvent(string customEvent, params KeyValuePair<string, string>[] args)
        {
            // Unlike the CustomEvents overload, this one always builds a dictionary, so no pairs
            // gives an empty one and the event is sent without properties.
            Dictionary<string, string> dictionaryArgs = new Dictionary<string, string>();

            if (args != null)
            {
                args.ForEach(arg =>
                {
                    dictionaryArgs.Add(arg.Key, arg.Value);
                });
            }                 
            
            AddEvent(customEvent, dictionaryArgs);
        }

        public void AddEvent(CustomEvents customEvent, IDictionary<string, string> args = null)
        {
            AddEvent(customEvent.GetDescription(), args);
        }

        private void AddEvent(string eventName, IDictionary<string, string> args = null)
        {
            // Any failure from either analytics service is swallowed, so tracking never interrupts
            // the caller.
            try
            {
                if (string.IsNullOrEmpty(eventName)) return;

                // Only an empty dictionary takes the no-properties calls; a null one falls through
                // to the calls below with null.
                if (args != null && args.Count == 0)
                {
                    Analytics.TrackEvent(eventName);
                    DependencyService.Get<IFirebaseAnalytics>().LogEvent(eventName);
                    return;
                }

                Analytics.TrackEvent(eventName, args);
                DependencyService.Get<IFirebaseAnalytics>().LogEvent(eventName, args);
            }
            catch (Exception)
            {

            }
        }

        public async Task LogFirstAppLaunchEver()
        {
            var now = DateTime.UtcNow;

            // Overwrites the stored date on every call. The date is written in the current
            // culture's ToString format, which GetDaysSinceAppDownloaded parses back with
            // TryParse.
            await Insert.SaveKey("FirstAppLaunchEverDate", now.ToString());
        }

        public async Task LogAppOpen()
        {
            var appOpenCount = await SelectFrom.GetKey("AppOpenCount");

            // A missing or unparsable count leaves value at 0, so the first open stores 1; a
            // stored "4" becomes "5".
            int.TryParse(appOpenCount, out int value);

            value++;

            await Insert.SaveKey("AppOpenCount", value.ToString());

            var currentDate = await SelectFrom.GetKey("CurrentAppOpenDate");

            // On the very first open there is no current date yet, so the last open date is set to
            // now.
            if (string.IsNullOrEmpty(currentDate)) currentDate = DateTime.UtcNow.ToString();

            var lastAppOpenDate = await SelectFrom.GetKey("LastAppOpenDate");

            // The previous open date must be copied into LastAppOpenDate before CurrentAppOpenDate
            // is overwritten with now.
            await Insert.SaveKey("LastAppOpenDate", currentDate.ToString());

            await Insert.SaveKey("CurrentAppOpenDate", DateTime.UtcNow.ToString());

            // Resolved from the Prism container on every call; the null-conditional skips the
            // milestone event if the container gives null.
            PrismApplicationBase
                .Current
                .Container
                .Resolve<IPushwooshService>()
                ?.SetEvent(PushwooshEventKeys.USER_MILESTONES, new Dictionary<string, string> { { PushwooshAttributeKeys.HAS_APP_BEEN_OPENED, "true" } });
        }

        public async Task LogSuccessfulLogin()
        {
            var appLoginCount = await SelectFrom.GetKey("AppLoginCount");

            int.TryParse(appLoginCount, out int value);

            value++;

            await Insert.SaveKey("AppLoginCount", value.ToString());

            PrismApplicationBase
                .Current
                .Container
                .Resolve<IPushwooshService>()
                ?.SetEvent(PushwooshEventKeys.USER_MILESTONES, new Dictionary<string, string> { { PushwooshAttributeKeys.SUCCESSFUL_LOGIN_PERFORMED, "true" } });
        }

        public async Task<int> GetAppOpenCount()
        {
            var appOpenCount = await SelectFrom.GetKey("AppOpenCount");

            int.TryParse(appOpenCount, out int value);

            return value;
        }

        public async Task<int> GetUserLoginCount()
        {
            var appOpenCount = await SelectFrom.GetKey("AppLoginCount");

            int.TryParse(appOpenCount, out int value);

            return value;
        }

        public async Task<int> GetDaysSinceAppDownloaded()
        {
            var firstAppOpenDate = await SelectFrom.GetKey("FirstAppLaunchEverDate");

            // If the key is missing or unparsable, the date stays DateTime.MinValue, which gives a
            // very large day count.
            DateTime.TryParse(firstAppOpenDate, out DateTime firstAppOpenDateParse);

            return GetDayTimeSpan(DateTime.UtcNow, firstAppOpenDateParse);
        }

        public async Task<int> GetDaysSinceLastAppOpen()
        {
            var lastAppOpenDate = await SelectFrom.GetKey("LastAppOpenDate");

            DateTime.TryParse(lastAppOpenDate, out DateTime lastAppOpenDateParse);

            return GetDayTimeSpan(lastAppOpenDateParse, DateTime.UtcNow);
        }

        private int GetDayTimeSpan(DateTime startDate, DateTime endDate)
        {
            // TimeSpan.Days truncates and Math.Abs removes the sign, so argument order doesn't
            // matter: dates 36 hours apart give 1 either way.
            return Math.Abs((endDate - startDate).Days);
        }
    }
}
