/*
 * Loads the prescribing-information entries from the content service when the page loads and sorts
 * them by Order into PrescribingInformationList. A tapped entry opens its link with the platform
 * launcher. CloseView and OpenPDFCommand run their navigation and launch inside the base class's
 * RunSafe.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Models.Contentful;
using Xamarin.Essentials;

namespace TalroNor.ViewModels.ContentPages
{
    /// <summary>
    /// The prescribing-information documents from Contentful, in their Order; a tapped one opens
    /// its PDF link in the browser.
    /// </summary>
    public class PrescribingPageModel : ViewModelBase
    {
        readonly IAppLoggerService _appLoggerService;
        readonly IContentfulService _contentfulService;
        List<PrescribingInformationDTO> _prescribingInformationList = new List<PrescribingInformationDTO>();

        public List<PrescribingInformationDTO> PrescribingInformationList
        {
            get => _prescribingInformationList;
            set => SetProperty(ref _prescribingInformationList, value);
        }

        public DelegateCommand CloseView { get; }
        public DelegateCommand<string> OpenPDFCommand { get; }

        public PrescribingPageModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IAppLoggerService appLoggerService, IContentfulService contentfulService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _appLoggerService = appLoggerService;
            _contentfulService = contentfulService;
            CloseView = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
            // The can-execute check turns the command off for a null or empty link, so an entry
            // without a document link launches nothing.
            OpenPDFCommand = new DelegateCommand<string>(async link => await RunSafe(Launcher.OpenAsync(link)),
                link => !string.IsNullOrEmpty(link));
        }

        protected override async Task LoadElements()
        {
            _appLoggerService.AddNavigationEntry(Screens.PrescribingInformation);
            var entries = await _contentfulService.GetEntries<PrescribingInformationDTO>(ContentfulAPI.PRESCRIBING_INFORMATION_ID);
            // OrderBy sorts ascending and keeps the service's order among equal values: Orders 2,
            // 1, 2 become 1, 2, 2, with the two 2s in the order they arrived. Assigning the new
            // list raises the change for the bound view.
            PrescribingInformationList = entries.OrderBy(item => item.Order).ToList();
        }
    }
}
