/*
 * Buying gift certificates. Navigation picks the tab, then the base class runs LoadElements, which
 * reads the participant id, builds one amount entry per category variant, loads the cart and
 * fetches the terms text. After every cart change the view model calls UpdateTotalCartItems, which
 * re-reads the cart rows from SQLite and recomputes counts, totals, icons and the limits on the
 * selection. _certsLeft caches the server's limit per category; Left subtracts what the cart
 * holds. The cache is cleared on each load and whenever checkout is refused. Checkout sends the
 * cart to the server and opens the web checkout with the returned token.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Contentful;
using TalroNor.CORE.Models.Contentful;
using TalroNor.CORE.Models.PurchaseCerts;
using TalroNor.Helpers;
using TalroNor.Resources;
using TalroNor.SQLite.Tables;
using TalroNorSQLite;
using ZalteRio.Exceptions;

namespace TalroNor.ViewModels.BuyCertificates
{
    /// <summary>
    /// Buying gift certificates. The select tab picks an amount and a quantity and adds them to the
    /// cart kept in SQLite (PurchaseCertCart, one row per amount); the cart tab changes quantities,
    /// shows the totals and starts the checkout. A category can be bought only up to what the
    /// server says is left for the participant (purchasable-certs-left), counting what the cart
    /// already holds.
    /// </summary>
    public class PurchaseCertsViewModel : ViewModelBase
    {
        /// <summary>
        /// Resource path prefix for the icons. Icon adds the icon name and then ".svg" or
        /// "_inactive.svg".
        /// </summary>
        const string IconPath = "TalroNor.Images.Icons.BuyCerts.";
        // One cart card: the 40-unit remove row and the 565-unit card.
        const int CartItemHeight = 605;

        readonly IPurchaseCertsServices _purchaseCertsServices;
        readonly IContentfulService _contentfulService;
        // Certificates still purchasable per category, as the server last said.
        readonly Dictionary<int, int> _certsLeft = new Dictionary<int, int>();

        private bool _isCertsTabSelected = true;
        private bool _isCartTabSelected;
        private int _totalCartItems;
        private ObservableCollection<AvailableAmountsPicker> _certificateAmountList = new ObservableCollection<AvailableAmountsPicker>();
        private AvailableAmountsPicker _selectedFormattedCertificateAmount;
        /// <summary>
        /// Starts at 1. RefreshSelection and ChangeQuantity never let it drop below 1.
        /// </summary>
        private int _selectedCertificateQuantity = 1;
        /// <summary>
        /// Both icons start inactive until the first RefreshSelection decides them.
        /// </summary>
        private string _minusIconSource = IconPath + "minus_inactive.svg";
        private string _plusIconSource = IconPath + "plus_inactive.svg";
        private bool _isAddToCartEnabled;
        private bool _isReviewCartVisible;
        /// <summary>
        /// Replaced by a new collection on every UpdateTotalCartItems. Left(int) counts the cart
        /// from this collection.
        /// </summary>
        private ObservableCollection<PurchaseCertCart> _purchaseCertsCollection = new ObservableCollection<PurchaseCertCart>();
        private int _purchaseListHeight;
        private bool _isListVisible;
        /// <summary>
        /// The empty-cart view shows until the first cart load finds rows.
        /// </summary>
        private bool _isEmptyListVisible = true;
        private double _subtotalCount;
        private double _totalDiscount;
        private string _totalCheckout;
        private bool _userHasDiscount;
        private string _termsAndConditions;

        public PurchaseCertsViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IPurchaseCertsServices purchaseCertsServices, IContentfulService contentfulService)
            : base(navigationService, pageDialogService)
        {
            _purchaseCertsServices = purchaseCertsServices;
            _contentfulService = contentfulService;
            Title = TextResources.BuyCertificates;
            // "cart" selects the cart tab; any other string selects the amount tab.
            SelectOrCartCommand = new DelegateCommand<string>(SelectOrCart);
            QuantityAddCommand = new DelegateCommand(() => ChangeQuantity(1));
            QuantitySubstractCommand = new DelegateCommand(() => ChangeQuantity(-1));
            // Enabled only while IsAddToCartEnabled is true and re-checked when it changes. Unlike
            // CheckoutCommand, it does not observe ViewModelBaseAllowTap.
            AddToCartCommand = new DelegateCommand(async () => await RunSafe(AddToCart()), () => IsAddToCartEnabled).ObservesProperty(() => IsAddToCartEnabled);
            // The row commands get the bound cart row as their parameter. They run through
            // RunSafe, so failures are logged, not thrown.
            DeleteItemCommand = new DelegateCommand<PurchaseCertCart>(async item => await RunSafe(DeleteItem(item)));
            MinusItemCommand = new DelegateCommand<PurchaseCertCart>(async item => await RunSafe(ChangeItemQuantity(item, -1)));
            PlusItemCommand = new DelegateCommand<PurchaseCertCart>(async item => await RunSafe(ChangeItemQuantity(item, 1)));
            // CheckoutCommand is disabled while a RunSafe task runs, so a second tap cannot start
            // a second purchase.
            CheckoutCommand = new DelegateCommand(async () => await RunSafe(Checkout())).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        public DelegateCommand<string> SelectOrCartCommand { get; }
        public DelegateCommand QuantityAddCommand { get; }
        public DelegateCommand QuantitySubstractCommand { get; }
        public DelegateCommand AddToCartCommand { get; }
        public DelegateCommand<PurchaseCertCart> DeleteItemCommand { get; }
        public DelegateCommand<PurchaseCertCart> MinusItemCommand { get; }
        public DelegateCommand<PurchaseCertCart> PlusItemCommand { get; }
        public DelegateCommand CheckoutCommand { get; }

        public bool IsCertsTabSelected
        {
            get => _isCertsTabSelected;
            set => SetProperty(ref _isCertsTabSelected, value);
        }

        public bool IsCartTabSelected
        {
            get => _isCartTabSelected;
            set => SetProperty(ref _isCartTabSelected, value);
        }

        /// <summary>The number of certificates in the cart (the sum of the quantities), as the menu's cart badge counts them.</summary>
        public int TotalCartItems
        {
            get => _totalCartItems;
            set => SetProperty(ref _totalCartItems, value);
        }

        public ObservableCollection<AvailableAmountsPicker> CertificateAmountList
        {
            get => _certificateAmountList;
            set => SetProperty(ref _certificateAmountList, value);
        }

        public AvailableAmountsPicker SelectedFormattedCertificateAmount
        {
            get => _selectedFormattedCertificateAmount;
            set => SetProperty(ref _selectedFormattedCertificateAmount, value);
        }

        public int SelectedCertificateQuantity
        {
            get => _selectedCertificateQuantity;
            set => SetProperty(ref _selectedCertificateQuantity, value);
        }

        public string MinusIconSource
        {
            get => _minusIconSource;
            set => SetProperty(ref _minusIconSource, value);
        }

        public string PlusIconSource
        {
            get => _plusIconSource;
            set => SetProperty(ref _plusIconSource, value);
        }

        public bool IsAddToCartEnabled
        {
            get => _isAddToCartEnabled;
            set => SetProperty(ref _isAddToCartEnabled, value);
        }

        public bool IsReviewCartVisible
        {
            get => _isReviewCartVisible;
            set => SetProperty(ref _isReviewCartVisible, value);
        }

        public ObservableCollection<PurchaseCertCart> PurchaseCertsCollection
        {
            get => _purchaseCertsCollection;
            set => SetProperty(ref _purchaseCertsCollection, value);
        }

        public int PurchaseListHeight
        {
            get => _purchaseListHeight;
            set => SetProperty(ref _purchaseListHeight, value);
        }

        public bool IsListVisible
        {
            get => _isListVisible;
            set => SetProperty(ref _isListVisible, value);
        }

        public bool IsEmptyListVisible
        {
            get => _isEmptyListVisible;
            set => SetProperty(ref _isEmptyListVisible, value);
        }

        /// <summary>The face value of the cart.</summary>
        public double SubtotalCount
        {
            get => _subtotalCount;
            set => SetProperty(ref _subtotalCount, value);
        }

        public double TotalDiscount
        {
            get => _totalDiscount;
            set => SetProperty(ref _totalDiscount, value);
        }

        /// <summary>What the checkout charges: the subtotal less the discount, with two decimals.</summary>
        public string TotalCheckout
        {
            get => _totalCheckout;
            set => SetProperty(ref _totalCheckout, value);
        }

        public bool UserHasDiscount
        {
            get => _userHasDiscount;
            set => SetProperty(ref _userHasDiscount, value);
        }

        public string TermsAndConditions
        {
            get => _termsAndConditions;
            set => SetProperty(ref _termsAndConditions, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The menu's cart icon opens the page on the cart.
            SelectOrCart(parameters.ContainsKey("navigateToCart") ? "cart" : "selectcerts");
            base.OnNavigatedTo(parameters);
        }

        protected override async Task LoadElements()
        {
            // PaxId must be set before UpdateTotalCartItems, which sends it with each limit query.
            PaxId = await GetPaxId();
            // Cleared so every visit asks the server again for the limits.
            _certsLeft.Clear();
            // A null answer is treated as no categories, which leaves the amount list empty.
            var categories = await _purchaseCertsServices.GetAvailableCertificates() ?? new AvailableCertificatesAmounts[0];
            // Flattens categories into one entry per variant. Example: a category with
            // purchaseAmount 80 and a variant of 50 gives visibleAmount "$50" and discountAmount
            // 50 * 20 / 100 = 10.
            CertificateAmountList = new ObservableCollection<AvailableAmountsPicker>(
                from category in categories
                from variant in category.variants ?? new List<Variant>()
                select new AvailableAmountsPicker
                {
                    certificateCategoryId = category.certificateCategoryId,
                    visibleAmount = $"${variant.amount}",
                    certDescription = category.certificateCategoryDesc,
                    originalAmount = variant.amount,
                    // purchaseAmount is the share of the face amount paid, in percent; 0 (not set)
                    // or 100 mean full price.
                    discountAmount = category.purchaseAmount > 0 && category.purchaseAmount < 100 ? variant.amount * (100 - category.purchaseAmount) / 100 : 0
                });
            // Loads the cart before the terms, so the totals appear even if the terms request is
            // slow.
            await UpdateTotalCartItems();

            var terms = await _contentfulService.GetEntries<PurchaseCertsTermsAndConditionsDTO>(ContentfulAPI.PURCHASE_CERTS_TERMS_AND_CONDITIONS);
            // Takes the first entry that has a terms document. If none has one, or the converter
            // gives no "DocumentBody", TermsAndConditions keeps its old value.
            var document = terms?.FirstOrDefault(t => t.TermsAndConditions != null)?.TermsAndConditions;
            if (document != null && ContentfulHelper.DocumentToStringConverter(document.Content).TryGetValue("DocumentBody", out var body))
                TermsAndConditions = body;
        }

        /// <summary>
        /// Reloads the cart from SQLite and recomputes the tab count, totals, icons and what may
        /// still be added; asks the server what is left for each category it does not know yet.
        /// </summary>
        public async Task UpdateTotalCartItems()
        {
            try
            {
                // A null result from SQLite counts as an empty cart.
                var cart = SelectFrom.GetAllPurchaseCerts() ?? new List<PurchaseCertCart>();
                var categories = cart.Select(c => c.certificateCategoryId).ToList();
                if (SelectedFormattedCertificateAmount != null)
                    categories.Add(SelectedFormattedCertificateAmount.certificateCategoryId);
                // Only categories with no cached limit are queried, one request after another.
                // Example: cart rows in categories 3 and 3 plus selected category 5, with 3
                // already cached, makes one request, for 5.
                foreach (var category in categories.Distinct().Where(c => !_certsLeft.ContainsKey(c)).ToList())
                    _certsLeft[category] = await _purchaseCertsServices.CertQuantityAvailable(PaxId, category.ToString());

                foreach (var item in cart)
                {
                    // Minus is active above quantity 1. Plus is active while the category has room
                    // left.
                    item.MinusIcon = Icon("minus", item.Quantity > 1);
                    // Passes the fresh cart to Left because PurchaseCertsCollection still holds
                    // the previous rows until the next line.
                    item.PlusIcon = Icon("plus", Left(cart, item.certificateCategoryId) > 0);
                }
                PurchaseCertsCollection = new ObservableCollection<PurchaseCertCart>(cart);
                // Example: one row with Amount 50, DiscountAmount 10 and Quantity 2 gives 2 items,
                // subtotal 100, discount 20 and TotalCheckout "80.00". N2 adds group separators
                // for the current culture.
                TotalCartItems = cart.Sum(c => c.Quantity);
                SubtotalCount = cart.Sum(c => c.Amount * c.Quantity);
                TotalDiscount = cart.Sum(c => c.DiscountAmount * c.Quantity);
                TotalCheckout = (SubtotalCount - TotalDiscount).ToString("N2");
                UserHasDiscount = TotalDiscount > 0;
                // The review button and the list show together, and only when the cart has rows.
                IsListVisible = IsReviewCartVisible = cart.Count > 0;
                IsEmptyListVisible = !IsListVisible;
                // Example: three rows give 3 * 605 = 1815.
                PurchaseListHeight = cart.Count * CartItemHeight;
                // Runs after the collection is replaced, so the selection limits count the new
                // quantities.
                RefreshSelection();
            }
            catch (Exception ex)
            {
                // The exception is logged, not thrown, and the bound values keep what they showed
                // before.
                PrintExceptions(ex);
            }
        }

        /// <summary>
        /// Example: Icon("plus", false) gives IconPath + "plus_inactive.svg".
        /// </summary>
        private static string Icon(string name, bool active) => IconPath + name + (active ? ".svg" : "_inactive.svg");

        private int Left(int categoryId) => Left(PurchaseCertsCollection, categoryId);

        /// <summary>
        /// A category with no cached limit counts as 0, so the result can be negative. Example:
        /// limit 5 and cart rows of 2 and 1 in that category give 2.
        /// </summary>
        private int Left(IEnumerable<PurchaseCertCart> cart, int categoryId)
            => (_certsLeft.TryGetValue(categoryId, out var left) ? left : 0) - cart.Where(c => c.certificateCategoryId == categoryId).Sum(c => c.Quantity);

        private void RefreshSelection()
        {
            // With no amount selected, nothing is left, so Add to cart is disabled.
            var left = SelectedFormattedCertificateAmount == null ? 0 : Left(SelectedFormattedCertificateAmount.certificateCategoryId);
            // Clamps to the range 1 to left, with 1 winning when left is 0. Example: quantity 5
            // with left 3 becomes 3; with left 0 it becomes 1, and the next line disables adding.
            SelectedCertificateQuantity = Math.Max(1, Math.Min(SelectedCertificateQuantity, left));
            IsAddToCartEnabled = SelectedCertificateQuantity <= left;
            MinusIconSource = Icon("minus", SelectedCertificateQuantity > 1);
            PlusIconSource = Icon("plus", SelectedCertificateQuantity < left);
        }

        private void SelectOrCart(string tab)
        {
            IsCartTabSelected = tab == "cart";
            IsCertsTabSelected = !IsCartTabSelected;
        }

        private void ChangeQuantity(int change)
        {
            var quantity = SelectedCertificateQuantity + change;
            // Ignores the tap when no amount is selected or the new quantity would fall outside
            // the range 1 to Left.
            if (SelectedFormattedCertificateAmount == null || quantity < 1 || quantity > Left(SelectedFormattedCertificateAmount.certificateCategoryId))
                return;
            SelectedCertificateQuantity = quantity;
            RefreshSelection();
        }

        private async Task AddToCart()
        {
            var selected = SelectedFormattedCertificateAmount;
            // Checks the limit again here because the command can run before a refresh has lowered
            // the quantity.
            if (selected == null || SelectedCertificateQuantity > Left(selected.certificateCategoryId))
                return;
            // A row with the same amount and category is reused, so adding the same amount again
            // raises its quantity and creates no second row.
            var item = PurchaseCertsCollection.FirstOrDefault(c => c.Amount == selected.originalAmount && c.certificateCategoryId == selected.certificateCategoryId)
                       ?? new PurchaseCertCart
                       {
                           Amount = selected.originalAmount,
                           DiscountAmount = selected.discountAmount,
                           certificateCategoryId = selected.certificateCategoryId,
                           Description = selected.certDescription
                       };
            item.Quantity += SelectedCertificateQuantity;
            // Stores the server's limit for the category on the row that is saved.
            item.MaxCertQuantity = _certsLeft[selected.certificateCategoryId];
            Insert.SavePurchaseCert(item);
            // Reset before the refresh so RefreshSelection clamps from 1 for the next pick.
            SelectedCertificateQuantity = 1;
            await UpdateTotalCartItems();
        }

        private async Task DeleteItem(PurchaseCertCart item)
        {
            DeleteFrom.DeleteCertItem(item);
            // The cart is reloaded from SQLite, so the totals and the category's room are
            // recomputed without the deleted row.
            await UpdateTotalCartItems();
        }

        private async Task ChangeItemQuantity(PurchaseCertCart item, int change)
        {
            // && binds tighter than ||. An increase is refused when fewer certificates are left
            // than the change, and any change is refused that would take the quantity below 1.
            // Example: quantity 1 and change -1 gives 0, so it returns; removing a row goes
            // through DeleteItem.
            if (change > 0 && Left(item.certificateCategoryId) < change || item.Quantity + change < 1)
                return;
            item.Quantity += change;
            item.MaxCertQuantity = _certsLeft[item.certificateCategoryId];
            // An increase is saved with SavePurchaseCert; a decrease goes through
            // RemovePurchaseCert.
            if (change > 0)
                Insert.SavePurchaseCert(item);
            else
                Insert.RemovePurchaseCert(item);
            await UpdateTotalCartItems();
        }

        private async Task Checkout()
        {
            // One purchase line per cart row. An empty cart does not contact the server.
            var certsToBuy = PurchaseCertsCollection.Select(c => new CertsToBuy { amount = c.Amount, certificateCategoryId = c.certificateCategoryId, quantity = c.Quantity }).ToList();
            if (certsToBuy.Count == 0)
                return;
            try
            {
                var purchaseToken = await _purchaseCertsServices.InitializePurchase(certsToBuy, PaxId);
                // The token is sent under "purchaseToken", the key CompletePurchaseViewModel reads
                // to build its checkout address.
                await NavigationService.NavigateAsync("CompletePurchaseWeb", new NavigationParameters { { "purchaseToken", purchaseToken } });
            }
            catch (HttpServerException ex)
            {
                // The server refuses what can no longer be bought; what is left is asked again.
                _certsLeft.Clear();
                // With the cache cleared, the refresh asks the server for every category in the
                // cart again. The cart rows are left as they are. Other exception types pass to
                // RunSafe, which logs them.
                await UpdateTotalCartItems();
                // Shows the server's own message for the refusal.
                await PageDialogService.DisplayAlertAsync(TextResources.Oops, ex.UserMessage, TextResources.Ok);
            }
        }
    }
}
