/*
 * Drives a survey screen: on navigation it reads a survey id and an optional attempt id, loads
 * either a fresh survey or a past attempt from the survey service, lets the view record answers
 * through UpdateAnswer, and submits the result. UpdateAnswer edits the answer flags inside
 * SurveyData in place and re-evaluates SubmitCommand, whose enablement comes from
 * CanSurveyBeSubmitted checking each question's required answer count. IsBusy guards both loading
 * and submitting so they never overlap. An attempt id turns the screen into read-only review
 * through IsSurveyEnabled.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Surveys;
using TalroNor.CORE.Models.Surveys;
using TalroNor.Interfaces;
using TalroNor.Resources;
using TalroNor.Views.Popups;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalroNor.ViewModels.Surveys
{
    public class SurveyViewModel : ViewModelBase
    {
        #region Private properties

        private readonly ISurveyService _surveyService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly IPopupMessageService _popupMessageService;
        private string _surveyPageTitle;
        /// <summary>
        /// False in review mode; SubmitSurvey then returns at once and CanSurveyBeSubmitted returns
        /// false.
        /// </summary>
        private bool _isSurveyEnabled;
        private int _surveyId;
        private int _attemptId;
        /// <summary>
        /// Section, question and answer tree that UpdateAnswer edits in place and SubmitSurvey
        /// sends back.
        /// </summary>
        private TestDTO _surveyData;

        #endregion

        #region Commands section

        public DelegateCommand CloseViewCommand { get; set; }

        public DelegateCommand SubmitCommand { get; set; }
        #endregion

        #region  Public Properties
        public string SurveyPageTitle
        {
            get => _surveyPageTitle;
            set => SetProperty(ref _surveyPageTitle, value);
        }

        public bool IsSurveyEnabled
        {
            get => _isSurveyEnabled;
            set => SetProperty(ref _isSurveyEnabled, value);
        }

        /// <summary>
        /// Id of the survey
        /// </summary>
        public int SurveyId
        {
            get => _surveyId;
            set => SetProperty(ref _surveyId, value);
        }

        /// <summary>
        /// Attempt ID in case to review a survey by id
        /// </summary>
        public int AttemptId
        {
            get => _attemptId;
            set => SetProperty(ref _attemptId, value);
        }

        public TestDTO SurveyData
        {
            get => _surveyData;
            set => SetProperty(ref _surveyData, value);
        }
        #endregion


        public SurveyViewModel(INavigationService navigationService, IAppLoggerService appLoggerService, IPopupMessageService popupMessageService,
                ISurveyService surveyService)
            : base(navigationService)
        {
            _appLoggerService = appLoggerService;
            _surveyService = surveyService;
            _popupMessageService = popupMessageService;
            InitValues();
        }
        private void InitValues()
        {
            // Submission starts enabled; OnNavigatedTo switches it off when an attempt is being
            // reviewed.
            IsSurveyEnabled = true;
            CloseViewCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
            // The command stays disabled while SurveyData is null or any question lacks enough
            // answers, and is re-checked each time UpdateAnswer runs.
            SubmitCommand = new DelegateCommand(async () => await RunSafe(SubmitSurvey(), showLoader: true), CanSurveyBeSubmitted);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            //Cancel execution when needed
            if (parameters.TryGetValue<bool>("modalClosing", out var _modalClosing) && _modalClosing)
            {
                // A return from a modal carrying modalClosing, as SubmitSurvey sends, skips
                // logging and reloading so the page keeps its current data.
                return;
            }

            // The navigation log entry is written on a thread-pool thread through Task.Run.
            await Task.Run(() => _appLoggerService.AddNavigationEntry(Screens.Survey));

            if (parameters.TryGetValue<int>("surveyId", out var _surveyId))
            {
                SurveyId = _surveyId;
            }

            // An attempt id means a past submission is shown: submission is disabled and the
            // history title replaces the normal one.
            if (parameters.TryGetValue<int>("surveyAttemptId", out var _attemptId))
            {
                AttemptId = _attemptId;
                IsSurveyEnabled = false;
                SurveyPageTitle = TextResources.Surveys_HistoryTitle;
            }
            else
            {
                SurveyPageTitle = TextResources.Surveys_PageTitle;
            }

            await LoadSurvey();
        }

        private async Task LoadSurvey()
        {
            // Skipped while another load or submit is running, or when no positive survey id
            // arrived; SurveyData then stays as it was.
            if (IsBusy || SurveyId <= 0)
            {
                return;
            }

            IsBusy = true;
            try
            {
                if (string.IsNullOrWhiteSpace(PaxId))
                {
                    PaxId = await GetPaxId();
                }

                // A positive AttemptId fetches the stored attempt; otherwise the survey is fetched
                // for a new response, e.g. AttemptId 0 with SurveyId 7 calls GetBySurveyId(PaxId,
                // 7).
                var surveyData = AttemptId > 0
                            ? await _surveyService.GetByAttemptId(PaxId, SurveyId, AttemptId)
                            : await _surveyService.GetBySurveyId(PaxId, SurveyId);
                // A null result becomes an empty TestDTO so bindings and CanSurveyBeSubmitted see
                // a non-null object.
                SurveyData = surveyData ?? new TestDTO();
            }
            catch (Exception)
            {
                // On failure any previously loaded data is kept, otherwise an empty one is set,
                // and the generic error popup is shown.
                SurveyData = SurveyData ?? new TestDTO();
                await _popupMessageService.CustomMessage(string.Empty, TextResources.ErrorOcurredTryAgain, TextResources.Ok.ToUpper(), "warning.png");
            }
            // Reset after the try/catch so a failed load does not leave the view model busy.
            IsBusy = false;
        }

        /// <summary>
        /// Called when an answer changes; finds every question with questionId and updates its
        /// answer flags by question type. answerValue is cast to bool for MULTIPLE_CHOICE and to
        /// string for USER_RESPONSE, and is ignored by the single-choice types.
        /// </summary>
        public void UpdateAnswer(int questionId, int answerId, object answerValue)
        {
            foreach (var item in SurveyData.Sections)
            {
                foreach (var question in item.Questions)
                {
                    if (question.Id == questionId)
                    {
                        switch (question.QuestionTypeCode)
                        {
                            // Single-choice types: the chosen answer is set and all others
                            // cleared, e.g. answers 1, 2, 3 with answerId 2 leave only answer 2
                            // selected.
                            case "SCALE":
                            case "TRUE_FALSE":
                            case "MULTIPLE_ONE":
                                //Only one response
                                foreach (var ans in question.Answers)
                                {
                                    //Ensure another question possible selected is reset
                                    if (ans.Id == answerId)
                                    {
                                        ans.Selected = true;
                                        ans.UserSelected = true;
                                    }
                                    else
                                    {
                                        ans.Selected = false;
                                        ans.UserSelected = false;
                                    }
                                }
                                break;
                            // Only the matching answer takes the passed bool; other answers keep
                            // their state.
                            case "MULTIPLE_CHOICE":
                                //Could exist more than one selected response
                                foreach (var ans in question.Answers)
                                {
                                    if (ans.Id == answerId)
                                    {
                                        ans.Selected = (bool)answerValue;
                                        ans.UserSelected = (bool)answerValue;
                                    }
                                }
                                break;
                            case "USER_RESPONSE":
                                foreach (var ans in question.Answers)
                                {
                                    if (ans.Id == answerId)
                                    {
                                        string userResponse = (string)answerValue;
                                        // Non-empty text marks the answer selected; empty text
                                        // clears the selection but still stores the empty string.
                                        ans.Selected = userResponse.Length > 0;
                                        ans.UserSelected = userResponse.Length > 0;
                                        ans.UserResponse = userResponse;
                                    }
                                }
                                break;
                        }

                    }
                }
            }
            // Runs after every call, even when no question matched, so the submit button reflects
            // the new answer state.
            SubmitCommand.RaiseCanExecuteChanged();
        }

        public async Task SubmitSurvey()
        {
            // Ignored while a load or submit is running, or in review mode.
            if (IsBusy || !IsSurveyEnabled)
            {
                return;
            }

            IsBusy = true;
            try
            {
                if (string.IsNullOrWhiteSpace(PaxId))
                {
                    PaxId = await GetPaxId();
                }

                // The attempt is marked complete with a UTC timestamp before it is sent.
                SurveyData.StatusTypeCode = "COMPLETE";
                SurveyData.TakenDate = DateTime.UtcNow;
                //Prevent null exception with server code
                foreach (var item in SurveyData.Sections)
                {
                    foreach (var question in item.Questions)
                    {
                        if (question.QuestionTypeCode == "USER_RESPONSE")
                        {
                            foreach (var ans in question.Answers)
                            {
                                if (ans.UserResponse == null)
                                {
                                    // A single space replaces the missing text and the answer is
                                    // marked selected.
                                    ans.UserResponse = " ";
                                    ans.UserSelected = true;
                                    ans.Selected = true;
                                }
                            }
                        }
                    }
                }

                var response = await _surveyService.SubmitSurvey(PaxId, SurveyData);

                // A null response is treated as success; any non-null response shows the error
                // popup.
                if (response == null)
                {
                    var popup = new SurveySuccessPopup();
                    // Closing the success popup pops two pages, each carrying modalClosing so a
                    // page handling it like OnNavigatedTo here returns early instead of reloading.
                    popup.OnClose += async (s, e) =>
                    {
                        var navigationParameters = new NavigationParameters {
                            { "modalClosing", true }
                        };
                        await NavigationService.GoBackAsync(navigationParameters);
                        await NavigationService.GoBackAsync(navigationParameters);
                    };
                    await PopupNavigation.Instance.PushAsync(popup);
                }
                else
                {
                    await _popupMessageService.CustomMessage(string.Empty, TextResources.ErrorOcurredTryAgain, TextResources.Ok.ToUpper(), "warning.png");
                }
            }
            catch (Exception)
            {
                await _popupMessageService.CustomMessage(string.Empty, TextResources.ErrorOcurredTryAgain, TextResources.Ok.ToUpper(), "warning.png");
            }
            // Cleared after success, error or exception alike.
            IsBusy = false;
        }

        /// <summary>
        /// A question passes when its count of UserSelected answers reaches RequiredAnswers;
        /// USER_RESPONSE questions always pass. Example: RequiredAnswers 2 with one selected answer
        /// gives false and disables SubmitCommand.
        /// </summary>
        private bool CanSurveyBeSubmitted()
        {
            if (SurveyData == null)
            {
                return false;
            }

            //Here check when the answers are met requeriment to send to the server
            Dictionary<int, bool> evaStatus = new Dictionary<int, bool>();
            //foreach in each section
            foreach (var section in SurveyData.Sections)
            {
                foreach (var qq in section.Questions)
                {
                    int responses = 0;
                    foreach (var ans in qq.Answers)
                    {
                        if (ans.UserSelected)
                        {
                            responses++;
                        }
                    }

                    if (responses >= qq.RequiredAnswers || qq.QuestionTypeCode == "USER_RESPONSE")
                    {
                        // Keyed by question id, so a repeated id keeps only the last question's
                        // result.
                        evaStatus[qq.Id] = true;
                    }
                    else
                    {
                        evaStatus[qq.Id] = false;
                    }
                }
            }

            // Always false in review mode; with no questions All returns true, so an enabled empty
            // survey can be submitted.
            return IsSurveyEnabled ? evaStatus.All(i => i.Value) : false;
        }
    }
}
