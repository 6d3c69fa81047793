/*
 * Backs a screen that, each time it is navigated to, records a navigation entry for the HowItWorks
 * screen and then fetches HowItWorksDTO entries from the Contentful service. The entries are
 * sorted by Order into a bindable list. A close command goes back through the app navigation
 * service. Load failures are logged and not rethrown, so the list keeps its previous value when a
 * fetch fails.
 */
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Models.Contentful;
using TalroNor.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TalroNor.ViewModels.ContentPages
{
    public class HIWPageViewModel : ViewModelBase
    {
        readonly IAppNavigationService _appNavigationService;
        readonly IAppLoggerService _appLoggerService;
        readonly IContentfulService _contentfulService;
        
        #region Properties
        List<HowItWorksDTO> _entriesList;

        public DelegateCommand CloseViewCommand { get; set; }

        public List<HowItWorksDTO> EntriesList
        {
            get => _entriesList;
            set => SetProperty(ref _entriesList, value);
        }
        #endregion Properties

        #region Constructor
        public HIWPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IAppNavigationService appNavigationService, IAppLoggerService appLoggerService, IContentfulService contentfulService)
           : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNavigationService = appNavigationService;
            _appLoggerService = appLoggerService;
            _contentfulService = contentfulService;

            CloseViewCommand = new DelegateCommand(async () => await _appNavigationService.GoBack(NavigationService));
        }
        #endregion Constructor

        /// <summary>
        /// This is an async void override, so the caller does not await it. The logging task is
        /// awaited first, so the navigation entry is recorded before the load begins.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            await Task.Run(()=> _appLoggerService.AddNavigationEntry(Screens.HowItWorks));
            await RunSafe(LoadData());
        }

        #region Methods
        public async Task LoadData()
        {
            try
            {
                var data = await _contentfulService?.GetEntries<HowItWorksDTO>(CORE.Commons.ContentfulAPI.HOW_IT_WORKS_ID);
                // A null result becomes an empty list, so bindings never see null. OrderBy is
                // stable: Orders 3, 1, 2 display as 1, 2, 3, and equal Orders keep the order the
                // service returned.
                EntriesList = data != null ? new List<HowItWorksDTO>(data.OrderBy(i => i.Order).Select(i => i).ToList()) : new List<HowItWorksDTO>();
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }
        #endregion Methods
    }
}
