/*
 * Shows the chosen before and after photos with the treatment's practice and products, and saves
 * them as one merged picture. OnNavigatedTo takes the photos and the date from the parameters. It
 * then uses the practice and products passed along when there are some, and otherwise looks the
 * treatment up by date through the base class. Save merges the two photos under that date and the
 * participant id, logs the event and resets navigation to the Gallery tab. Cancel goes back with a
 * modalClosing flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.Services;
using TalroNor.ViewModels.Gallery;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// The chosen before and after photos side by side with their treatment, before they are
    /// kept: Save merges them into one picture among the device's merged photos.
    /// </summary>
    public class HereYourBeforeAfterMergedPhotosViewModel : TreatmentResultsViewModel
    {
        private readonly PictureService _pictureService;
        private readonly IAppLoggerService _appLoggerService;
        private string _myBeforePhoto;
        private string _myAfterPhoto;

        public string MyBeforePhoto
        {
            get => _myBeforePhoto;
            set => SetProperty(ref _myBeforePhoto, value);
        }
        public string MyAfterPhoto
        {
            get => _myAfterPhoto;
            set => SetProperty(ref _myAfterPhoto, value);
        }

        public DelegateCommand SaveMergedPhotoCommand { get; }
        public DelegateCommand CancelMargePhotoCommand { get; }

        public HereYourBeforeAfterMergedPhotosViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IGalleryService galleryService,
            PictureService pictureService,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator, galleryService)
        {
            _pictureService = pictureService;
            _appLoggerService = appLoggerService;
            SaveMergedPhotoCommand = new DelegateCommand(async () => await RunSafe(SaveMergedPhoto())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The page below keeps its choices when it is told a modal closed.
            CancelMargePhotoCommand = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync(new NavigationParameters { { "modalClosing", true } })))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // A page closing back onto this one passes modalClosing as true; returning here keeps
            // the photos, date and treatment instead of reading missing parameters over them.
            if (parameters.TryGetValue("modalClosing", out bool closing) && closing) return;
            MyBeforePhoto = parameters.GetValue<string>("MyBeforePhoto");
            MyAfterPhoto = parameters.GetValue<string>("MyAfterPhoto");
            MyTreatmentDate = parameters.GetValue<string>("MyTreatmentDate");
            _appLoggerService.AddNavigationEntry(Screens.GalleryBeforeAfter);
            // Skip ahead sends only the photos and the date; the treatment is then looked up.
            if (parameters.TryGetValue("MyTreatmentDetails", out IEnumerable<TreatmentProductName> products))
            {
                // The sender already had the treatment, so its practice comes with the rows and
                // nothing is fetched.
                MyTreatmentLocation = parameters.GetValue<string>("MyTreatmentLocation");
                ShowProducts(products);
            }
            else
                await RunSafe(LoadTreatment());
        }

        /// <summary>
        /// The merge is awaited before logging and navigating, so a failed merge, caught by
        /// RunSafe, leaves the page open and logs no save.
        /// </summary>
        private async Task SaveMergedPhoto()
        {
            await _pictureService.MergePictures(MyBeforePhoto, MyAfterPhoto, MyTreatmentDate, await GetPaxId());
            _appLoggerService.AddEvent(CustomEvents.SaveBAPhoto);
            // An absolute path, so the navigation stack is rebuilt and this page and those under
            // it are gone.
            await NavToPath("/HamburguerMenu/TabNavigator?selectedTab=GalleryPage");
        }
    }
}
