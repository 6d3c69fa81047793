/*
 * Shows a user's rewards activity between a start and an end date as collapsible groups. It
 * fetches the group headers first and fetches a group's details only when that group is opened.
 * Dates come from secure storage at construction, from navigation parameters, or from the property
 * setters. Each of these routes ends in GetActivitySummaryHeadersTask, which looks up the pax id
 * when it is unknown, requests headers for the range and rebuilds ActivitiesList.
 * IsLoadingActivities keeps loads from overlapping, and OnActivityDetailsLoaded tells the view
 * when a tapped group has been filled or cleared.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.ViewModels.Base;
using ZalteRio.Interfaces;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TalroNor.ViewModels
{
    public class ActivitySummaryViewModel : TabbedPageViewModel, IPageLifecycleAware
    {
        #region --- Events ---
        /// <summary>
        /// Raised after every header tap with the tapped group, whether its details were just
        /// added, cleared or left as they were.
        /// </summary>
        public delegate void DetailsLoadedArgs(ActivityGroup item);
        public event DetailsLoadedArgs OnActivityDetailsLoaded;
        #endregion

        #region --- Public Properties ---
        private string _paxId;
        public string PaxId
        {
            get => _paxId;
            set => SetProperty(ref _paxId, value);
        }
        /// <summary>
        /// Reads DateTime.Today on every get, so the value moves at midnight without raising a
        /// change notification.
        /// </summary>
        public DateTime CurrentDay
        {
            get => DateTime.Today;
        }

        private DateTime _startDate;
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // The field is stored before the load starts, so the query uses the new date. The
                // load starts even when SetProperty reports no change, and its task is discarded
                // so the setter returns at once.
                _ = SetProperty(ref _startDate, value);
                _ = RunSafe(GetActivitySummaryHeadersTask());
            }
        }

        private DateTime _endDate;
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _ = SetProperty(ref _endDate, value);
                _ = RunSafe(GetActivitySummaryHeadersTask());
            }
        }

        /// <summary>
        /// Starts at the main display's height in pixels, truncated to an int.
        /// </summary>
        private int _listHeight = (int)DeviceDisplay.MainDisplayInfo.Height;
        public int ListHeight
        {
            get => _listHeight;
            set => SetProperty(ref _listHeight, value);
        }

        /// <summary>
        /// Replaced on every load before it is read: a missing pax id or a failed request leaves an
        /// empty response here instead of the previous range's result.
        /// </summary>
        private ActivityHeadersResponse HeadersResponse { get; set; }

        public string MyHCPPracticeName => string.Empty;

        private bool _showEmptyActivityMessage;
        public bool ShowEmptyActivityMessage
        {
            get => _showEmptyActivityMessage;
            set => SetProperty(ref _showEmptyActivityMessage, value);
        }

        private ObservableCollection<ActivityGroup> _activitiesList;
        public ObservableCollection<ActivityGroup> ActivitiesList
        {
            get => _activitiesList;
            set => SetProperty(ref _activitiesList, value);
        }

        private bool _isLoadingActivities;
        public bool IsLoadingActivities
        {
            get => _isLoadingActivities;
            set => SetProperty(ref _isLoadingActivities, value);
        }
        #endregion

        #region --- Commands ---
        public DelegateCommand CloseViewCommand { get; set; }
        public DelegateCommand LearnMoreCommand { get; set; }
        #endregion

        #region --- Props Services ---
        private readonly IMyRewards _myRewardsService;
        private readonly IActivitySummaryService _activitySummaryService;
        private readonly ISecureStorageService _secureStorageService;
        #endregion

        #region --- Constructors ---
        public ActivitySummaryViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMyRewards myRewardsService,
            IEventAggregator eventAggregator,
            IActivitySummaryService activitySummaryService,
            ISecureStorageService secureStorageService,
            IAppLoggerService appLoggerService)
            : base(navigationService, appLoggerService, eventAggregator)
        {
            _myRewardsService = myRewardsService;
            _activitySummaryService = activitySummaryService;
            _secureStorageService = secureStorageService;
            // InitValues ends by starting the load from stored dates, so fetching begins during
            // construction.
            InitValues();
        }
        #endregion

        #region --- Private Helpers ---
        private void InitValues()
        {
            ShowEmptyActivityMessage = false;
            ActivitiesList = new ObservableCollection<ActivityGroup>();
            CloseViewCommand = new DelegateCommand(CloseViewMethod);
            LearnMoreCommand = new DelegateCommand(async () => await RunSafe(_navigationService.NavigateAsync("EarnPointsWays")));
            // Async void and not awaited, so InitValues returns before the stored dates have been
            // read.
            DatePickerDateSelected();
        }
        private void ToggleEmptyActivityMessage()
        {
            // True only when a list exists, holds no groups and no load is running, so the empty
            // message stays hidden while a load is in progress.
            ShowEmptyActivityMessage = ActivitiesList != null && ActivitiesList.Count < 1 && !IsLoadingActivities;
        }

        private async Task GetActivitySummaryHeadersTask()
        {
            // A call made while a load is running does no fetch of its own and only re-evaluates
            // the empty message below.
            if (!IsLoadingActivities)
            {
                IsLoadingActivities = true;
                try
                {
                    string dateFromQuery, dateToQuery;
                    if (string.IsNullOrWhiteSpace(PaxId)) 
                    {
                        var userPaxID = await GetPaxId();
                        // PaxId stays empty when storage has none, and no headers request is made.
                        PaxId = userPaxID;
                    }

                    dateFromQuery = _startDate.ToString("yyyy-MM-dd");
                    dateToQuery = _endDate.ToString("yyyy-MM-dd");

                    try
                    {
                        // Without a pax id no request is made, and the empty response leads to the
                        // list being cleared below.
                        var headersResponse = string.IsNullOrWhiteSpace(PaxId) ? new ActivityHeadersResponse() : await _myRewardsService.ActivityHeaders(PaxId, dateFromQuery, dateToQuery);
                        this.HeadersResponse = headersResponse;
                    }
                    catch (Exception exc)
                    {
                        this.HeadersResponse = new ActivityHeadersResponse();
                    }

                    if (this.HeadersResponse.TotalItems > 0)
                    {
                        var grupedList = new List<ActivityGroup>();
                        foreach (var item in HeadersResponse.Items)
                        {
                            // Date is expected to begin with yyyy-MM-dd: the first four characters
                            // give the year and characters five to nine give month and day. The
                            // result is laid out as MM/dd/yyyy, and this string is also passed to
                            // the details request.
                            var year = item.Date.Substring(0, 4);
                            var month = item.Date.Substring(5, 5).Replace("-", "/");
                            var dateFixed = $"{month}/{year}";
                            var catType = item.Type.ToTitleCase();
                            // The first link's href is the address later used to fetch this
                            // group's details; it is empty when the item has no links.
                            var detLink = item.Links.Count > 0 ? item.Links[0].href : string.Empty;
                            var title = _myRewardsService.SetHeaderTitle(item.Type).ToTitleCase();
                            title = title.Replace("Aspire", "Aspire".ToUpper());
                            var activityItem = new ActivityGroup(title, dateFixed, detLink, catType, new ObservableCollection<ActivityData>());

                            // Each group gets its own command, which captures that group's
                            // category, link and date.
                            activityItem.HeaderTappedCommand = new DelegateCommand(async () =>
                            { 
                                activityItem.IsExpanded = !activityItem.IsExpanded;
                                // Details are fetched only when an empty group is expanded.
                                // Collapsing clears the group, so every reopen fetches again.
                                if (activityItem.IsExpanded && activityItem.Count < 1)
                                {
                                    var _activityDetails = await GetActivityDetails(catType, detLink, dateFixed);
                                    if (_activityDetails.Count > 0)
                                    {
                                        // Details are grouped by practice and then by subcategory.
                                        // For example, two details from practice A (subcategories
                                        // X and Y) and one from practice B (subcategory X) give
                                        // two ActivityData entries: A with two DetailsData and B
                                        // with one.
                                        var groupedByPracticeList = _activityDetails.GroupBy(i => i.PracticeName).ToList();
                                        foreach (var groupItem in groupedByPracticeList)
                                        {
                                            var groupedData = new ActivityData
                                            {
                                                PracticeName = groupItem.Key ?? string.Empty,
                                                DetailsData = new List<DetailsData>()
                                            };
                                            var bySubCategoryList = groupItem.GroupBy(i => i.SubCategoryName).ToList();
                                            foreach (var item in bySubCategoryList)
                                            {
                                                var detData = new DetailsData
                                                {
                                                    SubCategoryName = item.Key,
                                                    Details = new List<ActivityDetail>(item.ToList())
                                                };
                                                groupedData.DetailsData.Add(detData);
                                            }
                                            activityItem.Add(groupedData);
                                        }

                                    }
                                }
                                else if(!activityItem.IsExpanded && activityItem.Count > 0)
                                {
                                    activityItem.Clear();
                                }
                                OnActivityDetailsLoaded?.Invoke(activityItem);
                            });
                            grupedList.Add(activityItem);
                        }
                        // A new collection replaces the old one, so the view picks up the change
                        // through the ActivitiesList property notification.
                        ActivitiesList = new ObservableCollection<ActivityGroup>(grupedList);
                    }
                    else
                    {
                        // With no items the existing collection is emptied in place.
                        ActivitiesList.Clear();
                    }
                }
                catch (Exception ex)
                {
                    _appLoggerService.AddError(ex);
                }
                // Reset after the catch, so a failed load does not block later loads.
                IsLoadingActivities = false;
            }
            // Runs for skipped calls too, once the running load has cleared the flag on its own
            // pass.
            ToggleEmptyActivityMessage();
        }

        private async Task<List<ActivityDetail>> GetActivityDetails(string categoryType, string detailsLink, string date)
        {
            var details = new List<ActivityDetail>();
            try
            {
                // The category is upper-cased for the service call only; ProcessResponse receives
                // it as it was passed in.
                var response = await _activitySummaryService.serviceCallAsync(detailsLink, categoryType.ToUpperInvariant());
                details = _activitySummaryService.ProcessResponse(response, categoryType, date);
            }
            catch (Exception exc)
            {
                // Failures are logged and an empty list is returned, so the tapped group stays
                // empty.
                _appLoggerService.AddError(exc);
            }
            return details;
        }
        #endregion

        #region --- Overrides ---
        public override async void OnAppearing()
        {
            // Until DatePickerDateSelected has read the stored dates, its own load is left to run.
            if (_startDate != default)
                await RunSafe(GetActivitySummaryHeadersTask());
        }
        #endregion
        private async void DatePickerDateSelected()
        {
            string SessionStartDate = await _secureStorageService.GetAsync("startDate");
            string SessionEndDate = await _secureStorageService.GetAsync("endDate");

            // Convert.ToDateTime parses with the current culture. When nothing is stored, the
            // range runs from one year before today up to today. The fields are set directly so
            // the setters do not start two loads, and the single load is started below.
            _startDate = !string.IsNullOrEmpty(SessionStartDate) ? Convert.ToDateTime(SessionStartDate) : DateTime.Today.AddYears(-1);
            _endDate = !string.IsNullOrEmpty(SessionEndDate) ? Convert.ToDateTime(SessionEndDate) : DateTime.Today;

            await RunSafe(GetActivitySummaryHeadersTask());
        }
        private async void CloseViewMethod()
        {
            // Navigates back from this view.
            await _navigationService.GoBackAsync();
        }
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Returning from a modal with modalClosing set skips both the date handling and the
            // navigation log entry.
            if (parameters.TryGetValue("modalClosing", out bool isClosing) && isClosing)
            {
                return;
            }

            // Both dates are applied before a single load is started.
            bool datesChanged = false;
            if (parameters.TryGetValue("StartDate", out DateTime dStart))
            {
                // SetProperty on the field with the property's name raises the StartDate change
                // without going through the setter and its load.
                SetProperty(ref _startDate, dStart, nameof(StartDate));
                datesChanged = true;
            }

            if (parameters.TryGetValue("EndDate", out DateTime dEnd))
            {
                SetProperty(ref _endDate, dEnd, nameof(EndDate));
                datesChanged = true;
            }

            if (datesChanged)
            {
                _ = RunSafe(GetActivitySummaryHeadersTask());
            }

            // The screen visit is logged on a thread-pool thread.
            await Task.Run(() => { _appLoggerService.AddNavigationEntry(Screens.Activities); });
        }
    }
}
