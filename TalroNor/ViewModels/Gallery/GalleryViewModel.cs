using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using TalroNor.Common.DTOs;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Storage;
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.Services;
using TalroNor.Views.Popups;
using Xamarin.Forms;

namespace TalroNor.ViewModels.Gallery
{
    /// <summary>
    /// The Gallery tab: the merged photos kept on the device, the before and after photo tiles
    /// (after photos only once a treatment is on record) and skip ahead when before and after
    /// photos are already kept. The page's cropper fills ImageCroppedsList before an upload.
    /// </summary>
    public class GalleryViewModel : ViewModelBase, IPageLifecycleAware
    {
        private readonly IGalleryService _galleryService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly ILocalStorageService _localStorageService;
        private readonly IFileService _fileService;
        private bool _isThereMergedPhotos;
        private bool _isAfterPhotosEnabled;
        private bool _showViewPhotosSection;
        private int _widthCollectionMerged;

        public ObservableCollection<MediaFile> Imagenes { get; } = new ObservableCollection<MediaFile>();
        public ObservableCollection<ImageCropped> ImageCroppedsList { get; } = new ObservableCollection<ImageCropped>();

        public bool IsThereMergedPhotos
        {
            get => _isThereMergedPhotos;
            set { SetProperty(ref _isThereMergedPhotos, value); RaisePropertyChanged(nameof(IsThereNotMargedPhotos)); }
        }
        public bool IsThereNotMargedPhotos => !IsThereMergedPhotos;
        public bool IsAfterPhotosEnabled
        {
            get => _isAfterPhotosEnabled;
            set => SetProperty(ref _isAfterPhotosEnabled, value);
        }
        public bool ShowViewPhotosSection
        {
            get => _showViewPhotosSection;
            set => SetProperty(ref _showViewPhotosSection, value);
        }
        public int WidthCollectionMerged
        {
            get => _widthCollectionMerged;
            set => SetProperty(ref _widthCollectionMerged, value);
        }

        public DelegateCommand GoSkipAheadCommand { get; }
        public DelegateCommand ViewAllTheGalleryMergedCommand { get; }

        public GalleryViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IGalleryService galleryService,
            ILocalStorageService localStorageService,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _galleryService = galleryService;
            _appLoggerService = appLoggerService;
            _localStorageService = localStorageService;
            _fileService = DependencyService.Get<IFileService>();
            GoSkipAheadCommand = new DelegateCommand(async () => await RunSafe(GoTo("SkipAheadContent", CustomEvents.SkipAhead)))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
            ViewAllTheGalleryMergedCommand = new DelegateCommand(async () => await RunSafe(GoTo("ViewAllYourEnteryGalleryContent", CustomEvents.ViewEntireGallery)))
                .ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        /// <summary>
        /// Reloads on every appearance, so photos merged or deleted on other pages show on return.
        /// </summary>
        public async void OnAppearing() => await RunSafe(LoadGallery());

        public void OnDisappearing() { }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _appLoggerService.AddNavigationEntry(Screens.Gallery);
        }

        private async Task LoadGallery()
        {
            PaxId = await GetPaxId();
            Imagenes.Clear();
            _fileService.LoadAllPictures(PaxId, "merged_photos").ForEach(path => Imagenes.Add(new MediaFile { ImageUrl = path }));
            // Each merged tile is 170 wide plus its margins.
            WidthCollectionMerged = 172 * Imagenes.Count;
            IsThereMergedPhotos = Imagenes.Count > 0;
            ShowViewPhotosSection = _fileService.LoadAllPictures(PaxId, "Before").Count > 0
                                    && _fileService.LoadAllPictures(PaxId, "After").Count > 0;
            // An after photo belongs to a treatment, so it can be added only once one is on record.
            IsAfterPhotosEnabled = (await _galleryService.FillTreatmentDates()).Count > 0;
        }

        private async Task GoTo(string page, CustomEvents customEvent)
        {
            _appLoggerService.AddEvent(customEvent);
            await NavToPath(page, null, true);
        }

        /// <summary>
        /// The cropped before photos go to Crops, where the before-photos page picks them up.
        /// </summary>
        public async Task UploadBeforePhotos()
        {
            try
            {
                await SaveCrops(false);
                await _localStorageService.Add(new StoredValueDTO { Key = "IMAGES_CLASIFICATION", Value = "Before" });
                _appLoggerService.AddEvent(CustomEvents.AddBeforePhotos);
                await NavToPath("AddBeforePhotosContent", null, true);
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// As on the before-photos page: each cropped after photo is kept in Crops and staged in
        /// TemporalAfter under its photo's date, and the dates go to the treatment date page, which
        /// offers a photo only for a treatment before it.
        /// </summary>
        public async Task UploadAfterPhotos()
        {
            try
            {
                var photoDates = await SaveCrops(true);
                await _localStorageService.Add(new StoredValueDTO { Key = "IMAGES_CLASIFICATION", Value = "After" });
                // No status: the treatment date page loads the new crops.
                await _localStorageService.Delete<StoredValueDTO, string>("NAVIGATION_STATUS");
                _appLoggerService.AddEvent(CustomEvents.AddAfterPhotos);
                await NavToPath("/SelectTreatmentDate", new NavigationParameters { { "MyAfterListDates", photoDates } });
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
                _appLoggerService.AddError(ex);
            }
        }

        public async Task ShowWarningPop() => await PopupNavigation.Instance.PushAsync(new GalleryCantAddPhoto());

        private async Task<List<string>> SaveCrops(bool after)
        {
            PaxId = await GetPaxId();
            var photoDates = new List<string>();
            _fileService.DeleteTemporalFiles(PaxId, "Crops");
            if (after)
                _fileService.DeleteTemporalFiles(PaxId, "TemporalAfter");
            foreach (var image in ImageCroppedsList)
            {
                // An unreadable date gives DateTime.MinValue, which no treatment precedes.
                DateTime.TryParse(image.OriginalPictureDate, out DateTime date);
                if (after)
                    _fileService.SavePictureTemporal(date.ToString("MM_dd_yyyy") + "_after.jpg", _fileService.GetStreamFromPath(image.ImagePath), PaxId, "TemporalAfter");
                _fileService.SavePicture(Path.GetFileNameWithoutExtension(image.ImagePath) + "_current.jpg", "NO DATE", _fileService.GetStreamFromPath(image.ImagePath), PaxId, "Crops");
                photoDates.Add(date.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            }
            _fileService.CleanImageCropperToolImageFolders();
            return photoDates;
        }
    }
}
