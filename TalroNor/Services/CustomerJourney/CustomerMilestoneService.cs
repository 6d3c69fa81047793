/*
 * Tracks the conditions for showing the app-rating prompt and reports profile and
 * preferred-specialist milestones to Pushwoosh. Rating state lives in string keys read through
 * SelectFrom and written through Insert, holding "true" or "false". The app-open and login
 * thresholds come from Firebase Remote Config as text. Once the prompt has been shown, the
 * HasRateByLoginBeenPreviouslyTriggered key makes every rate method return early.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons.Pushwoosh;
using TalroNor.CORE.Services;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Interfaces.CustomerJourney;
using TalroNorSQLite;
using ZalteRio.Interfaces;
using TalroNor.CORE.Interfaces;
using Xamarin.Forms;
using static TalroNor.CORE.Commons.FirebaseRemoteConfigKeys;

namespace TalroNor.Services.CustomerJourney
{
    public class CustomerMilestoneService : BindableService, ICustomerMilestoneService
    {
        #region Fields

        private readonly IAppLoggerService _appLoggerService;
        private readonly IMyProfileService _myProfileService;
        private readonly IPushwooshService _pushwooshService;
        private readonly IHomePage _homePageService;
        private readonly IFirebaseRemoteConfigService _firebaseRemoteConfigService;
        private readonly IRateService _rateService;
        
        #endregion end of Fields

        #region Bind Properties

        /// <summary>
        /// Bindable cache of the last fetched completion value; null means it has not been fetched
        /// yet.
        /// </summary>
        private int? _profileCompleted = null;
        public int? ProfileCompleted
        {
            get { return _profileCompleted; }
            set { SetProperty(ref _profileCompleted, value); }
        }
        
        #endregion end of Bind Properties

        public CustomerMilestoneService(IAppLoggerService appLoggerService, 
            IMyProfileService myProfileService, IPushwooshService pushwooshService, IHomePage homePageService)
        {
            _appLoggerService = appLoggerService;
            _myProfileService = myProfileService;
            _pushwooshService = pushwooshService;
            _homePageService = homePageService;
            // The first four dependencies come from the constructor; remote config and the rate
            // service are resolved through DependencyService here.
            _firebaseRemoteConfigService = DependencyService.Get<IFirebaseRemoteConfigService>();
            _rateService = DependencyService.Get<IRateService>();
        }

        #region Invoke Milestones

        public async Task SetAppOpenedRateMilestone()
        {
            if ((await SelectFrom.GetKey("HasRateByLoginBeenPreviouslyTriggered") ?? string.Empty) == "true")
                return;
            
            int rateMyAppOpenCountFlag = await FetchRateMyAppOpenCountFlagMilestone();
            
            // Reaching the threshold sets the flag, but falling short does not reset it, so once
            // set it stays "true". A threshold of -1, which comes from unreadable config, lets any
            // count of zero or more pass.
            if (await _appLoggerService?.GetAppOpenCount() >= rateMyAppOpenCountFlag)
                await Insert.SaveKey("IsAppOpenedNTimesFlagged", "true");
            
            return;
        }
        
        public async Task SetSuccessfulLoginRateMilestone()
        {
            if ((await SelectFrom.GetKey("HasRateByLoginBeenPreviouslyTriggered") ?? string.Empty) == "true")
                return;

            int rateSuccessfulLoginFlag = await FetchRateSuccessfulLoginFlagMilestone();
            
            // The login flag needs an exact match and is otherwise set back to "false". With a
            // threshold of 3, the third login sets it and the fourth clears it; a threshold of -1
            // never matches.
            if (await _appLoggerService?.GetUserLoginCount() == rateSuccessfulLoginFlag)
                await Insert.SaveKey("IsUserLoginSuccessfullyNTimesFlagged", "true");
            else
                await Insert.SaveKey("IsUserLoginSuccessfullyNTimesFlagged", "false");
            
            // Called once a sign-in is counted: the open count is checked too, and the prompt
            // shown when both flags hold.
            await SetAppOpenedRateMilestone();
            await InvokeRateMilestone();
            return;
        }
        
        public async Task InvokeRateMilestone()
        {
            // Both flags are read before the triggered check, and a missing key gives null, which
            // never equals "true".
            string isAppOpenedFlagged = await SelectFrom.GetKey("IsAppOpenedNTimesFlagged");
            string isUserLoginFlagged = await SelectFrom.GetKey("IsUserLoginSuccessfullyNTimesFlagged");
            
            if ((await SelectFrom.GetKey("HasRateByLoginBeenPreviouslyTriggered") ?? string.Empty) == "true")
                return;
            
            if (isAppOpenedFlagged == "true" && isUserLoginFlagged == "true")
            {
                // The event carries the profile's PaxId, and setting the key afterwards keeps the
                // prompt from showing twice.
                _appLoggerService?.AddEvent(CustomEvents.ConditionMet_RateMilestone, new[] {new KeyValuePair<string, string>("pax_Id", _myProfileService.PaxId)});
                _rateService?.InvokeRate();
                
                await Insert.SaveKey("HasRateByLoginBeenPreviouslyTriggered", "true");
            }
            
            return;
        }
        
        public async Task InvokeProfileCompleteMilestone(bool isProfileEventDetected = false)
        {
            // The value is fetched only on the first call or when a profile event forces a
            // refresh; otherwise the cached value is reused and nothing is sent.
            if (!ProfileCompleted.HasValue || isProfileEventDetected)
            {
                int profileCompletedPercentage = 100;
                ProfileCompleted = await _homePageService?.ProfileCompleted(_myProfileService?.PaxId);
                // Only exactly 100 counts as complete; null or any other value stores "false". The
                // ProfileCompletePercentage key holds this "true" or "false" text, not a number,
                // and the value sent is read back from it.
                string isProfileCompleted = profileCompletedPercentage == ProfileCompleted ? "true" : "false";
                
                await Insert.SaveKey("ProfileCompletePercentage", isProfileCompleted);
                
                var profileCompletePercentage = await SelectFrom.GetKey("ProfileCompletePercentage");
                var result = new System.Collections.Generic.Dictionary<string, string>
                {
                    { PushwooshAttributeKeys.IS_APP_OPENED_AND_PROFILE_COMPLETE, profileCompletePercentage}
                };
                _pushwooshService?.SetEvent(PushwooshEventKeys.USER_MILESTONES, result);
            }
        }
        
        public async Task InvokeSpecialistPreferredMilestone()
        {
            // The attribute is "true" when a favorite HCP is stored and "false" otherwise; the
            // method has no awaits and runs synchronously.
            string isProfileCompleted = SelectFrom.GetFavoriteHCP() != null ? "true" : "false";
            var result = new System.Collections.Generic.Dictionary<string, string>
            {
                { PushwooshAttributeKeys.IS_APP_OPENED_AND_PREFERRED_SPECIALIST, isProfileCompleted}
            };
            _pushwooshService?.SetEvent(PushwooshEventKeys.USER_MILESTONES, result);
        }


        #region Rate Helpers

        private async Task<int> FetchRateMyAppOpenCountFlagMilestone()
        {
            return await GetFetchedCount(RATE__APP_OPENED_N_TIMES_TRIGGER);
        }
        
        private async Task<int> FetchRateSuccessfulLoginFlagMilestone()
        {
            return await GetFetchedCount(RATE__MIN_SUCCESSFUL_LOGIN_N_TIMES_TRIGGER);
        }

        private async Task<int> GetFetchedCount(string key)
        {
            string fetchedValue = await _firebaseRemoteConfigService?.GetAsync<string>(key);
            // The config text is stripped of commas, spaces and braces before parsing, so "{5}"
            // gives 5, while null, empty or non-numeric text gives -1.
            int numberOfTimesOpened = fetchedValue.DeformatStringValueToInt(new[] { ',', ' ', '{', '}' });
            return numberOfTimesOpened;
        }
        
        #endregion       


        #endregion Invoke Milestones
    }
}
