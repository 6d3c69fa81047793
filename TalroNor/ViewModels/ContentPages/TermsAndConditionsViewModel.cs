using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Models.Contentful;
using TalroNor.Views.ContentPages;

namespace TalroNor.ViewModels.ContentPages
{
    /// <summary>
    /// The terms and conditions entries from Contentful; the page draws the consumer terms when
    /// told through TermsAndConditionsPage.OnResponseRetrievedAction.
    /// </summary>
    public class TermsAndConditionsViewModel : ViewModelBase
    {
        readonly IContentfulService _contentfulService;

        public List<TermsAndConditionsDTO> Content { get; private set; } = new List<TermsAndConditionsDTO>();

        public DelegateCommand CloseViewCommand { get; }

        public TermsAndConditionsViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator,
            IContentfulService contentfulService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _contentfulService = contentfulService;
            CloseViewCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
        }

        protected override async Task LoadElements()
        {
            // The page appends what it is given, so the entries are loaded and drawn once.
            if (Content.Count > 0)
                return;
            var entries = await _contentfulService.GetEntries<TermsAndConditionsDTO>(ContentfulAPI.TERMS_AND_CONDITIONS_ID);
            Content = entries.Where(terms => terms.TermsMobile != null).ToList();
            TermsAndConditionsPage.OnResponseRetrievedAction?.Invoke();
        }
    }
}
