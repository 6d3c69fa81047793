/*
 * Shows the Important Safety Information from Contentful. Each time the page appears, LoadElements
 * records a navigation entry. It fetches the entries only while Content is still empty, keeps
 * those that have content, sorts them by Order, and then calls the static
 * ISIPage.OnResponseRetrievedAction so the page draws them. CloseView goes back through RunSafe.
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
using TalroNor.Views.ContentPages;

namespace TalroNor.ViewModels.ContentPages
{
    /// <summary>
    /// The Important Safety Information entries from Contentful, in their Order; the page draws
    /// them when told through ISIPage.OnResponseRetrievedAction.
    /// </summary>
    public class ISIViewModel : ViewModelBase
    {
        readonly IAppLoggerService _appLoggerService;
        readonly IContentfulService _contentfulService;

        public List<ImportantSafetyInformationDTO> Content { get; private set; } = new List<ImportantSafetyInformationDTO>();

        public DelegateCommand CloseView { get; }

        public ISIViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IAppLoggerService appLoggerService, IContentfulService contentfulService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _appLoggerService = appLoggerService;
            _contentfulService = contentfulService;
            // Unlike the base header commands, it does not observe ViewModelBaseAllowTap.
            CloseView = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
        }

        protected override async Task LoadElements()
        {
            // Recorded on every visit, including ones that use the entries already loaded.
            _appLoggerService.AddNavigationEntry(Screens.Isi);
            // The page appends what it is given, so the entries are loaded and drawn once.
            if (Content.Count > 0)
                return;
            var entries = await _contentfulService.GetEntries<ImportantSafetyInformationDTO>(ContentfulAPI.ISI_ID);
            // OrderBy is stable, so entries with the same Order keep the order Contentful
            // returned. A null result makes Where throw, and RunSafe logs that.
            Content = entries.Where(isi => isi.Content != null).OrderBy(isi => isi.Order).ToList();
            // The action is static and called only when it is set. With nothing assigned, the
            // entries load but nothing is drawn.
            ISIPage.OnResponseRetrievedAction?.Invoke();
        }
    }
}
