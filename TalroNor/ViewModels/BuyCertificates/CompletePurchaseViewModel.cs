using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Interfaces;
using TalroNorSQLite;
using ZalteRio.Commons;

namespace TalroNor.ViewModels.BuyCertificates
{
    /// <summary>
    /// The web checkout of a purchase started from the cart (navigation parameter "purchaseToken").
    /// Closing it cancels the purchase; the page calls CompletePurchase when the checkout reaches
    /// its success page, that is once the payment went through.
    /// </summary>
    public class CompletePurchaseViewModel : ViewModelBase
    {
        readonly IPurchaseCertsServices _purchaseCertsServices;
        private string _purchaseToken;
        private string _urlBuySource;

        public CompletePurchaseViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IPurchaseCertsServices purchaseCertsServices)
            : base(navigationService, pageDialogService)
        {
            _purchaseCertsServices = purchaseCertsServices;
            CloseViewCommand = new DelegateCommand(async () => await RunSafe(CloseView())).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        public DelegateCommand CloseViewCommand { get; }

        public string URLBuySource
        {
            get => _urlBuySource;
            set => SetProperty(ref _urlBuySource, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("purchaseToken", out string purchaseToken))
            {
                _purchaseToken = purchaseToken;
                URLBuySource = Api.PurchaseCerts.URLBuySource(purchaseToken);
            }
            base.OnNavigatedTo(parameters);
        }

        /// <summary>The purchase is paid: the cart is emptied and the purchased certificates are shown.</summary>
        public async Task CompletePurchase()
        {
            _purchaseToken = null;
            DeleteFrom.DeleteAllCerts();
            await RunSafe(NavigationService.NavigateAsync("AvailableCetificates", new NavigationParameters { { "fromcertpurchased", true } }, true));
        }

        private async Task CloseView()
        {
            try
            {
                if (_purchaseToken != null)
                    await _purchaseCertsServices.CancelPurchase(_purchaseToken);
            }
            finally
            {
                await NavigationService.GoBackAsync();
            }
        }
    }
}
