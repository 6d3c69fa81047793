/*
 * Lists the participant's merged photos from device storage each time the page appears, and pairs
 * each path with a date read from its file name. The page writes MyMergedPhoto for the tapped
 * photo. ViewDetailsItemCommand then opens ItemTreatmentDetails with that path and a date derived
 * again from it by the same parser, so the two always agree. GoToRootGalleryMenu resets navigation
 * to the tab navigator on its Gallery tab.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.Models;
using TalroNor.Services;
using Xamarin.Forms;

namespace TalroNor.ViewModels.Gallery
{
    /// <summary>
    /// Every merged photo kept on the device with its treatment date; the page sets
    /// MyMergedPhoto (and the date or index) before ViewDetailsItemCommand opens one.
    /// </summary>
    public class ViewAllYourEnteryGalleryViewModel : ViewModelBase, IPageLifecycleAware
    {
        private readonly IAppLoggerService _appLoggerService;

        /// <summary>
        /// Rebuilt from storage on every appearance.
        /// </summary>
        public ObservableCollection<MediaFile> Imagenes { get; } = new ObservableCollection<MediaFile>();
        public string MyMergedPhoto { get; set; }
        public string MyTreatmentDateSelected { get; set; }
        public int ItemMergedSelected { get; set; }

        public DelegateCommand ViewDetailsItemCommand { get; }
        public DelegateCommand GoToRootGalleryMenu { get; }

        public ViewAllYourEnteryGalleryViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _appLoggerService = appLoggerService;
            // Disabled while ViewModelBaseAllowTap is false, and run through RunSafe.
            ViewDetailsItemCommand = new DelegateCommand(async () => await RunSafe(ViewDetails())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            GoToRootGalleryMenu = new DelegateCommand(async () => await RunSafe(NavToPath("/HamburguerMenu/TabNavigator?selectedTab=GalleryPage"))).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        /// <summary>
        /// The device names a picture saved with a date after that date (MM_dd_yyyy), as the
        /// merged photos are saved under their treatment's date; that is the date shown.
        /// </summary>
        public static string TreatmentDateOf(string path)
        {
            // Only the file name is searched, so digits in folder names are ignored, and a null
            // path becomes empty and yields no match. The first run of two, two and four digits
            // wins, with no range check: "x_12_34_5678.jpg" gives "12/34/5678".
            var date = Regex.Match(Path.GetFileName(path ?? ""), @"(\d{2})_(\d{2})_(\d{4})");
            // Null when the name has no such run, and that null becomes the photo's ImageDate.
            return date.Success ? $"{date.Groups[1]}/{date.Groups[2]}/{date.Groups[3]}" : null;
        }

        /// <summary>
        /// RunSafe takes the exceptions of this async void handler, which nothing awaits.
        /// </summary>
        public async void OnAppearing() => await RunSafe(LoadMergedPhotos());

        public void OnDisappearing() { }

        private async Task LoadMergedPhotos()
        {
            _appLoggerService.AddNavigationEntry(Screens.GalleryViewGallery);
            // Cleared first so a second appearance doesn't add every photo again.
            Imagenes.Clear();
            DependencyService.Get<IFileService>().LoadAllPictures(await GetPaxId(), "merged_photos")
                .ForEach(path => Imagenes.Add(new MediaFile { ImageUrl = path, ImageDate = TreatmentDateOf(path) }));
        }

        private async Task ViewDetails()
        {
            // A null MyMergedPhoto also sends a null date, since TreatmentDateOf returns null for
            // it.
            await NavToPath("ItemTreatmentDetails", new NavigationParameters
            {
                { "MyMergedPhoto", MyMergedPhoto },
                { "MyTreatmentDate", TreatmentDateOf(MyMergedPhoto) }
            }, true);
        }
    }
}
