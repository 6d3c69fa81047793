/*
 * Logs an analytics event by name, either alone or with string key-value parameters.
 */
using System.Collections.Generic;

namespace TalroNor.Dependencies
{
    public interface IFirebaseAnalytics
    {
        void LogEvent(string eventName);
        void LogEvent(string eventName, IDictionary<string, string> parameters);
    }
}
