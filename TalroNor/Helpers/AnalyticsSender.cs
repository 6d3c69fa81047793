/*
 * Sends usage events and caught exceptions to App Center. Every public LogEvent overload, and
 * LogNavigation, ends in the private LogEvents; the enum overloads first turn their id into its
 * description text. LogEvents skips empty ids, leaves out empty property sets and passes any
 * tracking failure to SendException, so callers never see a throw from tracking.
 */
using System;
using System.Collections.Generic;
using TalroNor.Common.Enums;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace TalroNor.Helpers
{
    public static class AnalyticsSender
    {
        /// <summary>
        /// Writes the exception to the console and reports it as a handled error; LogEvents relies
        /// on this for its own failures.
        /// </summary>
        public static void SendException(Exception ex)
        {
            Console.WriteLine(ex);
            Crashes.TrackError(ex);
        }
        
        /// <summary>
        /// Logs one session event whose single Screen parameter is the screen's description text.
        /// </summary>
        public static void LogNavigation(Screens screenId)
        {
            LogEvent(CustomEvents.ScreenNewSession, new Dictionary<string, string>()
            {
                [CustomParameters.Screen] = screenId.GetDescription()
            });
        }

        public static void LogEvent(string eventId)
        {
            LogEvents(eventId);
        }

        public static void LogEvent(CustomEvents eventId)
        {
            LogEvents(eventId.GetDescription());
        }
        
        public static void LogEvent(string eventId, string propertyName, string propertyValue)
        {
            LogEvents(eventId, new Dictionary<string, string>()
            {
                [propertyName] = propertyValue
            });
        }

        public static void LogEvent(CustomEvents eventId, string propertyName, string propertyValue)
        {
            LogEvents(eventId.GetDescription(), new Dictionary<string, string>()
            {
                [propertyName] = propertyValue
            });
        }

        public static void LogEvent(CustomEvents eventId, IDictionary<string, string> properties = null)
        {
            LogEvents(eventId.GetDescription(), properties);
        }

        private static void LogEvents(string eventId, IDictionary<string, string> properties = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(eventId))
                {
                    // A null or zero-count dictionary goes to the overload without properties, so
                    // an empty property set sends a bare event.
                    if ((properties == null || properties.Count == 0))
                    {
                        Analytics.TrackEvent(eventId);
                    }
                    else
                    {
                        Analytics.TrackEvent(eventId, properties);
                    }
                }
            }
            catch (Exception ex)
            {
                SendException(ex);
            }
        }
    }
}
