/*
 * Backs the earn-points page. Each section's open state lives in one set of section names, and
 * each section's toggle command adds or removes its name and raises the matching property change.
 * Each load logs the screen and fetches the member id, the profile completion percentage and the
 * member's surveys. Navigation commands log a custom event and then navigate, modally for the
 * survey pages and by absolute path for the profile and the specialist finder. The four share
 * commands each log their own event but open the same system share sheet with the member's
 * referral link.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Surveys;
using TalroNor.CORE.Models.Surveys;
using TalroNor.Resources;
using Xamarin.Essentials;
using ZalteRio.Interfaces;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The ways to earn points, one dropdown section each: complete the profile (its percentage
    /// from the server), take a survey (the surveys open to the member), refer a friend (the
    /// member's referral link handed to the share sheet), schedule treatments and the partner
    /// sections, which lead to the specialist finder.
    /// </summary>
    public class EarnPointsWaysViewModel : ViewModelBase
    {
        readonly IHomePage _homePage;
        readonly ISurveyService _surveyService;
        readonly IReferAFriendService _referAFriendService;
        readonly IAppLoggerService _appLoggerService;
        /// <summary>
        /// Holds the names of the open sections. The keys are the nameof values of the bool
        /// properties below, so raising a change for a key refreshes the binding of that property.
        /// </summary>
        readonly HashSet<string> _openSections = new HashSet<string>();
        int _profileCompletedPercentage;
        List<TestItemDTO> _surveyList = new List<TestItemDTO>();

        public bool CompleteYourProfile => _openSections.Contains(nameof(CompleteYourProfile));
        public bool TakeASurvey => _openSections.Contains(nameof(TakeASurvey));
        public bool ReferAFriend => _openSections.Contains(nameof(ReferAFriend));
        public bool ScheduleTreatments => _openSections.Contains(nameof(ScheduleTreatments));
        public bool IsAlastinVisible => _openSections.Contains(nameof(IsAlastinVisible));
        public bool IsAspirePartnersVisible => _openSections.Contains(nameof(IsAspirePartnersVisible));

        /// <summary>
        /// Fixed spacing of 10 for each section; these values are constants and never change at run
        /// time.
        /// </summary>
        public int SpacingCompleteYourProfile => 10;
        public int SpacingTakeASurvey => 10;
        public int SpacingReferAFriend => 10;
        public int SpacingScheduleTreatmentsSection => 10;

        /// <summary>The partner skincare table (spend = points): page copy, as no service or content entry holds it.</summary>
        public string AlastinSpend1 => "$100";
        public string AlastinSpend2 => "$200";
        public string AlastinSpend3 => "$300";
        public string AlastinPoints1 => "100 POINTS";
        public string AlastinPoints2 => "200 POINTS";
        public string AlastinPoints3 => "300 POINTS";

        public int ProfileCompletedPercentage
        {
            get => _profileCompletedPercentage;
            set => SetProperty(ref _profileCompletedPercentage, value);
        }

        public List<TestItemDTO> SurveyList
        {
            get => _surveyList;
            set => SetProperty(ref _surveyList, value);
        }

        public DelegateCommand CloseViewCommand { get; }
        public DelegateCommand ShowCompleteYourProfileCommand { get; }
        public DelegateCommand ShowTakeASurveyCommand { get; }
        public DelegateCommand ShowReferAFriendCommand { get; }
        public DelegateCommand ShowScheduleTreatmentsCommand { get; }
        public DelegateCommand ToggleAlastinSectionCommand { get; }
        public DelegateCommand ToggleAspirePartnesSectionCommand { get; }
        public DelegateCommand GoToYourProfileCommand { get; }
        public DelegateCommand<TestItemDTO> OpenSelectedSurveyCommand { get; }
        public DelegateCommand OpenSurveyHistoryCommand { get; }
        public DelegateCommand ShareAppsCommand { get; }
        public DelegateCommand ShareEmailCommand { get; }
        public DelegateCommand ShareFacebookCommand { get; }
        public DelegateCommand ShareTwitterCommand { get; }

        /// <summary>
        /// This page is opened over the tabs, so the specialist finder is opened as the app's root
        /// with its tab selected rather than selected underneath.
        /// </summary>
        public new ICommand NavToSpecialistCommand { get; }

        public EarnPointsWaysViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IHomePage homePage, ISurveyService surveyService, IReferAFriendService referAFriendService, IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _homePage = homePage;
            _surveyService = surveyService;
            _referAFriendService = referAFriendService;
            _appLoggerService = appLoggerService;
            CloseViewCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
            ShowCompleteYourProfileCommand = ToggleCommand(nameof(CompleteYourProfile));
            ShowTakeASurveyCommand = ToggleCommand(nameof(TakeASurvey));
            ShowReferAFriendCommand = ToggleCommand(nameof(ReferAFriend));
            ShowScheduleTreatmentsCommand = ToggleCommand(nameof(ScheduleTreatments));
            ToggleAlastinSectionCommand = ToggleCommand(nameof(IsAlastinVisible));
            ToggleAspirePartnesSectionCommand = ToggleCommand(nameof(IsAspirePartnersVisible));
            // The leading slash makes these absolute paths, which in Prism replace the navigation
            // stack. The specialist path picks its tab through the selectedTab query parameter.
            GoToYourProfileCommand = new DelegateCommand(async () => await RunSafe(Open(CustomEvents.CompleteProfile, "/HamburguerMenu/CustomNavigationPage/ProfilePage")))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            NavToSpecialistCommand = new DelegateCommand(async () => await RunSafe(Open(CustomEvents.FindYourSpecialistNav, "/HamburguerMenu/TabNavigator?selectedTab=Specialist")))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The tapped survey's Id is passed on as "surveyId", and the survey page opens
            // modally.
            OpenSelectedSurveyCommand = new DelegateCommand<TestItemDTO>(async survey => await RunSafe(Open(CustomEvents.Survey, "SurveyPage",
                new NavigationParameters { { "surveyId", survey.Id } }, true)));
            OpenSurveyHistoryCommand = new DelegateCommand(async () => await RunSafe(Open(CustomEvents.SurveyHistory, "SurveyHistoryPage", null, true)));
            ShareAppsCommand = new DelegateCommand(async () => await RunSafe(ShareLink(CustomEvents.ShareYourLink)));
            ShareEmailCommand = new DelegateCommand(async () => await RunSafe(ShareLink(CustomEvents.ShareEmail)));
            ShareFacebookCommand = new DelegateCommand(async () => await RunSafe(ShareLink(CustomEvents.ShareFacebbok)));
            ShareTwitterCommand = new DelegateCommand(async () => await RunSafe(ShareLink(CustomEvents.ShareTwitter)));
        }

        /// <summary>
        /// Builds a toggle for one section. HashSet.Remove returns false when the name is absent,
        /// so the first tap adds the name and the second removes it. For example, tapping Take a
        /// survey twice makes TakeASurvey true and then false, and each tap raises a change for the
        /// property of that name.
        /// </summary>
        DelegateCommand ToggleCommand(string section) => new DelegateCommand(() =>
        {
            if (!_openSections.Remove(section))
                _openSections.Add(section);
            RaisePropertyChanged(section);
        });

        /// <summary>Runs on each visit, so the percentage follows what was filled in meanwhile.</summary>
        protected override async Task LoadElements()
        {
            _appLoggerService.AddNavigationEntry(Screens.EarnPoints);
            // PaxId is stored on the base class before the two calls that use it. A null survey
            // list from the service becomes an empty one, so this load never binds null.
            PaxId = await GetPaxId();
            ProfileCompletedPercentage = await _homePage.ProfileCompleted(PaxId);
            SurveyList = await _surveyService.GetAll(PaxId) ?? new List<TestItemDTO>();
        }

        /// <summary>
        /// The event is logged before navigating, so it is recorded even if the navigation then
        /// fails. modal defaults to false, so only callers that pass true open modally.
        /// </summary>
        async Task Open(CustomEvents customEvent, string path, INavigationParameters parameters = null, bool modal = false)
        {
            _appLoggerService.AddEvent(customEvent);
            await NavToPath(path, parameters, modal);
        }

        /// <summary>The link a friend opens to enrol with the member's referral code.</summary>
        async Task ShareLink(CustomEvents customEvent)
        {
            _appLoggerService.AddEvent(customEvent);
            // The referral code is read from secure storage on each share and turned into the link
            // by the refer-a-friend service. The share sheet gets the link as its Uri with the
            // refer-a-friend title, whichever share command was tapped.
            var link = _referAFriendService.CreateURL(await SecureStorage.GetAsync(SecureStorageKeys.ReferralCode));
            await Share.RequestAsync(new ShareTextRequest { Title = TextResources.ReferAFriend, Uri = link });
        }
    }
}
