/*
 * Shows the practice name of the favorite HCP stored in the local SQLite database, or the
 * PracticeLocation resource text when none is stored. The name is read once at construction and
 * again on each FavoriteSpecialistUpdated message from a SpecialistViewModel.
 */
using TalroNor.SQLite.Tables;
using TalroNor.Resources;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalroNor.ViewModels.Controls
{
    class SpecialistStripeViewModel : ViewModelBase
    {
        private string _hcpPracticeName;
        public string HCPPracticeName
        {
            get { return _hcpPracticeName; }
            set { SetProperty(ref _hcpPracticeName, value); }
        }
        #region Constructor
        public SpecialistStripeViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
            Initialize();
        }
        #endregion Constructor

        #region Initialization
        async void Initialize()
        {
            HCPPracticeName = await GetFavoriteSpecialist();

            MessagingCenter.Subscribe<SpecialistViewModel>(this, "FavoriteSpecialistUpdated", async (sender) =>
            {
                HCPPracticeName = await GetFavoriteSpecialist();
            });
        }
        #endregion Initialization

        /// <summary>
        /// Marked async but contains no await, so it completes synchronously.
        /// </summary>
        private static async Task<string> GetFavoriteSpecialist()
        {
            FavoriteHCP hcp = TalroNorSQLite.SelectFrom.GetFavoriteHCP();
            // Queries the favorite twice. If the second query returns null, the resource text is
            // returned; otherwise the name comes from the first query's result.
            return TalroNorSQLite.SelectFrom.GetFavoriteHCP() == null ? TextResources.PracticeLocation : hcp?.PracticeName;
        }
    }
}
