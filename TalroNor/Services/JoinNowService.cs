/*
 * Helpers for the join flow. One opens the terms page through the app navigation service. The
 * others turn a login response's first event into a string and parse a terms-and-conditions number
 * from it.
 */
using ZalteRio.Models.NonAuthentication;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using System;
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public class JoinNowService : IJoinNowService
    {

        private readonly IAppNavigationService _appNavigationService;
        public JoinNowService(IAppNavigationService appNavigationService)
        {
            _appNavigationService = appNavigationService;
        }

        public async Task TermsConditionsCommand(Prism.Navigation.INavigationService NavigationService)
        {
            await _appNavigationService.NavigateTo(NavigationService,"TermsAndConditionsPage", true);
        }


        /// <summary>
        /// This method will validate the response.event and convert it to an string 
        /// when him haven't content, it will return an empty string.
        /// </summary>
        public string EventsConverter(LoginResponse response)
        {
            try
            {
                // An empty events list gives "". A null response or a null events list lands in
                // the catch, is reported to analytics and yields "ERROR".
                if (response.events.Count.Equals(0))
                    return "";

                else
                    return string.IsNullOrEmpty(response.events[0].ToString()) ? "" : response.events[0].ToString();

            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
                return "ERROR";
            }
        }

        public int GetTermsAndConditionNumber(string events)
        {
            // Removes every "TERMS_AND_CONDITIONS_" occurrence and parses what remains, so
            // "TERMS_AND_CONDITIONS_3" gives 3. Any other leftover text, including "" or "ERROR",
            // makes int.Parse throw a FormatException.
            return int.Parse(events.Replace("TERMS_AND_CONDITIONS_", ""));
        }
    }
}
