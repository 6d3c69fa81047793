/*
 * LoadElements overrides the base load and fetches the member's history by PaxId. It formats each
 * completion date and publishes the list sorted newest first, and IsLoadingSurveyList is true only
 * while it runs. ViewAnswersCommand opens SurveyPage with the tapped survey's Id and AttemptId.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Surveys;
using TalroNor.CORE.Models.Surveys;

namespace TalroNor.ViewModels.Surveys
{
    /// <summary>
    /// The surveys the member completed, newest first; each opens read-only on its attempt.
    /// </summary>
    public class SurveyHistoryPageViewModel : ViewModelBase
    {
        readonly ISurveyService _surveyService;
        readonly IAppLoggerService _appLoggerService;
        List<TestItemDTO> _surveyList = new List<TestItemDTO>();
        bool _isLoadingSurveyList;

        /// <summary>
        /// The list is replaced whole rather than edited, since a List raises no change events;
        /// only this setter notifies the view.
        /// </summary>
        public List<TestItemDTO> SurveyList
        {
            get => _surveyList;
            set => SetProperty(ref _surveyList, value);
        }

        public bool IsLoadingSurveyList
        {
            get => _isLoadingSurveyList;
            set => SetProperty(ref _isLoadingSurveyList, value);
        }

        public DelegateCommand CloseViewCommand { get; }
        public DelegateCommand<TestItemDTO> ViewAnswersCommand { get; }

        public SurveyHistoryPageViewModel(INavigationService navigationService, ISurveyService surveyService, IAppLoggerService appLoggerService)
            : base(navigationService)
        {
            _surveyService = surveyService;
            _appLoggerService = appLoggerService;
            CloseViewCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
            ViewAnswersCommand = new DelegateCommand<TestItemDTO>(async survey => await RunSafe(NavToPath("SurveyPage",
                new NavigationParameters { { "surveyId", survey.Id }, { "surveyAttemptId", survey.AttemptId } })));
        }

        protected override async Task LoadElements()
        {
            _appLoggerService.AddNavigationEntry(Screens.SurveyHistory);
            IsLoadingSurveyList = true;
            try
            {
                // A null history becomes an empty list, so the page shows no rows instead of
                // failing on the loop below.
                var surveys = await _surveyService.GetHistory(await GetPaxId()) ?? new List<TestItemDTO>();
                foreach (var survey in surveys)
                    survey.CompletionDateFormatted = survey.CompletionDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                // Sorting uses the DateTime, not the formatted text: sorted as text, 12/01/2023
                // would come before 01/05/2024.
                SurveyList = surveys.OrderByDescending(s => s.CompletionDate).ToList();
            }
            finally
            {
                // This sits in finally, so the loading flag clears even when the service call
                // throws.
                IsLoadingSurveyList = false;
            }
        }
    }
}
