/*
 * Base for pages that show one treatment's practice and product rows beside a photo. A subclass
 * sets MyTreatmentDate first. It then either calls LoadTreatment, which fetches the treatment for
 * that date and the participant id, takes the practice from hcpName and passes the line items'
 * product names to ShowProducts, or it calls ShowProducts itself with rows it already has.
 * ShowProducts is the only place TreatmentDetails and TotalHeight change, so the two stay in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Interfaces;
using TalroNor.Models;

namespace TalroNor.ViewModels.Gallery
{
    /// <summary>
    /// A before/after photo with the results of its treatment, as ResultsFromYourTreatmentContent
    /// shows them: the date, the practice and one row per product of the treatment on that date.
    /// </summary>
    public abstract class TreatmentResultsViewModel : ViewModelBase
    {
        protected readonly IGalleryService GalleryService;
        private string _myTreatmentDate;
        private string _myTreatmentLocation;
        private int _totalHeight;

        /// <summary>
        /// Filled in place rather than replaced, so a binding to it sees new rows without a
        /// property change.
        /// </summary>
        public ObservableCollection<TreatmentProductName> TreatmentDetails { get; } = new ObservableCollection<TreatmentProductName>();

        /// <summary>MM/dd/yyyy, as the treatment date list gives it.</summary>
        public string MyTreatmentDate
        {
            get => _myTreatmentDate;
            set => SetProperty(ref _myTreatmentDate, value);
        }
        public string MyTreatmentLocation
        {
            get => _myTreatmentLocation;
            set => SetProperty(ref _myTreatmentLocation, value);
        }
        public int TotalHeight
        {
            get => _totalHeight;
            set => SetProperty(ref _totalHeight, value);
        }

        protected TreatmentResultsViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IEventAggregator eventAggregator, IGalleryService galleryService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            GalleryService = galleryService;
        }

        /// <summary>
        /// MyTreatmentDate must be set beforehand, since that string is what the service receives;
        /// callers run this inside RunSafe.
        /// </summary>
        protected async Task LoadTreatment()
        {
            var treatment = await GalleryService.GetTreatmentFromHref(MyTreatmentDate, await GetPaxId());
            MyTreatmentLocation = treatment.hcpName;
            ShowProducts(treatment.treatmentLineItems.Select(item => new TreatmentProductName { Name = item.product.name }));
        }

        protected void ShowProducts(IEnumerable<TreatmentProductName> products)
        {
            // Materialised before Clear, because the Select from LoadTreatment is lazy and a
            // sequence built on TreatmentDetails itself would otherwise be emptied before it is
            // read.
            var list = products.ToList();
            TreatmentDetails.Clear();
            // Rows are added one by one, so the collection raises an add per product; with three
            // products TotalHeight below becomes 105.
            list.ForEach(TreatmentDetails.Add);
            // Each product row is 35 high.
            TotalHeight = 35 * TreatmentDetails.Count;
        }
    }
}
