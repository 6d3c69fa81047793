/*
 * Declares logging of free entries, exceptions, screen navigation and events. Event parameters
 * come as one key and value, a params list of pairs, or a dictionary that may be left out, and
 * asynchronous counters return ints.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.Common.Enums;

namespace TalroNor.Common.Services.Utils
{
    public interface IAppLoggerService
    {
        void AddEntry(object entry);
        void AddError(System.Exception ex);
        void AddNavigationEntry(Screens screen, params string[] formatArgs);
        void AddEvent(CustomEvents customEvent, string arg, string value );
        void AddEvent(CustomEvents customEvent, params KeyValuePair<string, string>[] args);
        /// <summary>
        /// This overload takes the event name as a raw string instead of a CustomEvents member, so
        /// names outside the enum can be passed.
        /// </summary>
        void AddEvent(string customEvent, params KeyValuePair<string, string>[] args);
        void AddEvent(CustomEvents customEvent, IDictionary<string, string> args = null);

        Task LogFirstAppLaunchEver();
        Task LogAppOpen();
        Task LogSuccessfulLogin();
        Task<int> GetAppOpenCount();
        Task<int> GetUserLoginCount();
        Task<int> GetDaysSinceAppDownloaded();
        Task<int> GetDaysSinceLastAppOpen();
    }
}
