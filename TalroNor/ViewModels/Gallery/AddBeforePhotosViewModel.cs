/*
 * Backs a page that gathers a member's "before" photos, shows them in a horizontal strip, lets the
 * user select and delete one, and hands the cropped images on as "after" photos. Pictures move
 * between folders kept per member under PaxId: "Crops" feeds "TemporalBefore" for display, and
 * displayed images are saved into "Before". Cropped images are copied into "TemporalAfter".
 * InitializeAsync must run first, because it sets PaxId and SeeAllPhotos and loads treatments.
 * OnAppearing then shows either the saved "Before" pictures (see-all mode) or fresh copies of the
 * crops. NavigateToCropper decides whether saving the before photos also navigates to the gallery.
 */
using TalroNor.Common.DTOs;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;
using TalroNor.CORE.Interfaces.Storage;
using TalroNor.Interfaces;
using TalroNor.Models;
using TalroNor.Services;
using TalroNor.Views.Gallery;
using TalroNor.Views.Popups;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalroNor.ViewModels.Gallery
{
    /// <summary>
    /// Prism calls InitializeAsync during navigation to the page, and OnAppearing and
    /// OnDisappearing as the page is shown and hidden.
    /// </summary>
    public class AddBeforePhotosViewModel : ViewModelBase, IPageLifecycleAware, IInitializeAsync
    {
        private readonly IPictureService _pictureService;
        private readonly IGalleryService _galleryService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly IPopupMessageService _popupMessageService;
        private readonly ILocalStorageService _localStorageService;
        private readonly IFileService _fileServiceDependency;
        /// <summary>
        /// When true, AddBeferePhotos saves without navigating, so the calling method chooses where
        /// to go next.
        /// </summary>
        private bool _navigateToCropper;
        /// <summary>
        /// Width of the photo strip at 133 units per image; for example, three images give 399.
        /// </summary>
        private int _widthCollectionBefore;
        private bool _isAfterPhotosEnabled;
        private string _selectedImage;
        private bool _isThereTreatments;
        private bool _seeAllPhotos;
        /// <summary>
        /// Starts empty and is replaced by GetTreatments; the code that reads it also allows it to
        /// be null.
        /// </summary>
        private List<string> treatmentList;
        public ObservableCollection<MediaFile> BeforeImagesList { get; set; } = new ObservableCollection<MediaFile>();
        public ObservableCollection<ImageCropped> ImageCroppedsList { get; set; } = new ObservableCollection<ImageCropped>();
        public ObservableCollection<string> TreatmentDates { get; set; }

        #region Properties

        public bool NavigateToCropper
        {
            get => _navigateToCropper;
            set => SetProperty(ref _navigateToCropper, value);
        }
        public int WidthCollectionBefore
        {
            get => _widthCollectionBefore;
            set => SetProperty(ref _widthCollectionBefore, value);
        }
        public bool IsAfterPhotosEnabled
        {
            get => _isAfterPhotosEnabled;
            set => SetProperty(ref _isAfterPhotosEnabled, value);
        }
        public string SelectedImage
        {
            get => _selectedImage;
            set => SetProperty(ref _selectedImage, value);
        }
        /// <summary>
        /// Computed, so it raises no change notice by itself; SetCurrentSelectedImage and
        /// RemoveImage raise it by hand. If the list were null, null == 0 is false.
        /// </summary>
        public bool IsTrashIconVisible => SelectedImage != string.Empty || BeforeImagesList?.Count == 0;
        public bool IsThereTreatments
        {
            get => _isThereTreatments;
            set => SetProperty(ref _isThereTreatments, value);
        }
        public bool SeeAllPhotos
        {
            get => _seeAllPhotos;
            set => SetProperty(ref _seeAllPhotos, value);
        }

        #endregion

        #region Commands

        public DelegateCommand DoneBeforePhotosCommand { get; private set; }

        public DelegateCommand AddMoreAfterPhotosCommand { get; private set; }

        public DelegateCommand ItemSelectedCommand { get; private set; }

        public DelegateCommand DeletePhotoCommand { get; private set; }

        #endregion

        public AddBeforePhotosViewModel(
            INavigationService navigationService,
            Prism.Services.IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IPictureService pictureService,
            IGalleryService galleryService,
            IAppNavigationService appNavigationService,
            IPopupMessageService popupMessageService,
            ILocalStorageService localStorageService,
            IAppLoggerService appLoggerService
            ) : base(navigationService, pageDialogService, eventAggregator)
        {
            // AddMoreAfterPhotosCommand can run only while ViewModelBaseAllowTap is true, which
            // guards against repeated taps.
            DoneBeforePhotosCommand = new DelegateCommand(async () => await RunSafe(Done(), true));
            AddMoreAfterPhotosCommand = new DelegateCommand(async () => await UploadAfterPhotos()).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // This command takes no parameter, so SelectedImage must already hold the tapped
            // image's path (set through binding) before it runs.
            ItemSelectedCommand = new DelegateCommand(SetCurrentSelectedImage);
            DeletePhotoCommand = new DelegateCommand(async () => await DeletePhoto());

            _pictureService = pictureService;
            _galleryService = galleryService;
            _appNavigationService = appNavigationService;
            _appLoggerService = appLoggerService;
            _popupMessageService = popupMessageService;
            _localStorageService = localStorageService;
            // Resolved from the Xamarin.Forms DependencyService rather than injected through the
            // constructor.
            _fileServiceDependency = DependencyService.Get<IFileService>();
            treatmentList = new List<string>();
        }

        #region Overrides

        /// <summary>
        /// In see-all mode the saved pictures are reloaded on every appearance. Otherwise the crops
        /// are loaded only while the list is empty, so returning to the page does not add them a
        /// second time.
        /// </summary>
        public async void OnAppearing()
        {
            if (SeeAllPhotos)
            {
                GetBeforeImages();
            }
            else if (BeforeImagesList.Count <= 0)
            {
                await LoadCurrentBeforeImagesTask();
            }
        }

        public void OnDisappearing()
        {
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Runs the navigation log write on a background thread so it does not block the UI
            // thread.
            await Task.Run(() =>
            {
                _appLoggerService.AddNavigationEntry(Screens.ADD_BEFORE_PHOTOS);
            });

        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            TreatmentDates = new ObservableCollection<string>();
            SelectedImage = string.Empty;
            // The pictures are kept per member, under this id.
            PaxId = await GetPaxId();

            // A missing key leaves seeAllPhotos null, and bool.TryParse(null) yields false, so the
            // default is the crop-loading mode.
            parameters.TryGetValue("SeeAllPhotos", out string seeAllPhotos);
            _ = bool.TryParse(seeAllPhotos, out bool showProps);

            // Sets the backing field directly, so no change notice is raised. The view's static
            // action is told to switch its selection mode.
            _seeAllPhotos = showProps;
            AddBeforePhotosContent.ChangeSelectionModeAction(_seeAllPhotos);

            // Runs after SeeAllPhotos is set, because TreatmentsHaveBeenMade reads that flag.
            await RunSafe(GetTreatments());
        }

        #endregion

        #region Navigation Methods

        /// <summary>
        /// Saves the pending before photos unless in see-all mode, then rebuilds "Crops" and
        /// "TemporalAfter" from ImageCroppedsList. It records one date string per image, stores the
        /// classification flags and opens the treatment-date page with those dates.
        /// </summary>
        public async Task UploadAfterPhotos()
        {
            try
            {
                string imageCroppedFileCreationDate = string.Empty;

                List<string> photoDates = new List<string>();

                // Set before AddBeferePhotos runs, so that method saves without taking its own
                // route to the gallery.
                NavigateToCropper = true;

                if (!SeeAllPhotos)
                {
                    await RunSafe(AddBeferePhotos());
                }

                // Both folders are emptied first, so afterwards they hold only the images in the
                // current ImageCroppedsList.
                _fileServiceDependency.DeleteTemporalFiles(PaxId, "Crops");
                _fileServiceDependency.DeleteTemporalFiles(PaxId, "TemporalAfter");

                foreach (ImageCropped image in ImageCroppedsList)
                {
                    // Two streams are opened on the same file because each save call receives its
                    // own stream.
                    Stream after_photo = _fileServiceDependency.GetStreamFromPath(image.ImagePath);
                    Stream cropPhotoStream = _fileServiceDependency.GetStreamFromPath(image.ImagePath);
                    var prefix = Path.GetFileNameWithoutExtension(image.ImagePath) + "_";

                    // If parsing fails, the value stays DateTime.MinValue, giving the name
                    // "01_01_0001_after.jpg".
                    DateTime.TryParse(image.OriginalPictureDate, out DateTime imageCroppedFileCreationDateUtc);
                    // Month/day/year with 24-hour time in the invariant culture, so the string
                    // does not depend on the device locale.
                    imageCroppedFileCreationDate = imageCroppedFileCreationDateUtc.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    string subdirectoresFilename = imageCroppedFileCreationDateUtc.ToString("MM_dd_yyyy") + "_after.jpg";

                    _fileServiceDependency.SavePictureTemporal(subdirectoresFilename, after_photo, PaxId, "TemporalAfter");

                    await Task.Delay(500);

                    //Save original photo for backend purposes
                    _fileServiceDependency.SavePicture(prefix + "current.jpg", "NO DATE", cropPhotoStream, PaxId, "Crops");

                    await Task.Delay(500);
                    photoDates.Add(imageCroppedFileCreationDate);
                }

                _fileServiceDependency.CleanImageCropperToolImageFolders();
                // Delete then Add replaces the "IMAGES_CLASIFICATION" entry with "After".
                await _localStorageService.Delete<StoredValueDTO, string>("IMAGES_CLASIFICATION");
                await _localStorageService.Add(new StoredValueDTO { Key = "IMAGES_CLASIFICATION", Value = "After" });
                await _localStorageService.Add(new StoredValueDTO { Key = "NAVIGATION_STATUS", Value = "NavigationFromBeforePhotos" });

                // photoDates is in the same order as ImageCroppedsList, one entry per image.
                var parameters = new Dictionary<string, object>
                {
                    { "MyAfterListDates", photoDates }
                };

                await _appNavigationService.NavigateTo(NavigationService, "/SelectTreatmentDate", parameters, false);
            }
            catch (Exception appException)
            {
                System.Console.WriteLine(appException);
                _appLoggerService.AddError(appException);
            }
        }

        /// <summary>
        /// Saves the before photos with NavigateToCropper set, so AddBeferePhotos does not
        /// navigate, then navigates to the gallery tab once.
        /// </summary>
        public async Task GoBackToGallery()
        {
            try
            {
                NavigateToCropper = true;
                await RunSafe(AddBeferePhotos());
                await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/TabNavigator?selectedTab=GalleryPage", true);
            }
            catch (Exception appException)
            {
                System.Console.WriteLine(appException);
                _appLoggerService.AddError(appException);
            }
        }

        #endregion

        #region Data Methods

        /// <summary>
        /// Copies every picture in "Crops" into "TemporalBefore" under the name "before.jpg", then
        /// lists that folder to fill the strip. The 300 ms pause after each add lets the strip grow
        /// one image at a time.
        /// </summary>
        private async Task LoadCurrentBeforeImagesTask()
        {
            try
            {
                // Writes the field directly, so no change notice is raised. If treatmentList is
                // null the comparison is false.
                _isAfterPhotosEnabled = treatmentList?.Count < 1;

                BeforeImagesList?.Clear();

                List<string> cropscollection = _fileServiceDependency.LoadAllPictures(PaxId, "Crops");

                // Clears earlier temporary copies so they are not listed again beside the new
                // ones.
                _fileServiceDependency.DeleteTemporalFiles(PaxId, "TemporalBefore");

                for (int i = 0; i < cropscollection.Count; i++)
                {
                    Stream before_photo = _fileServiceDependency.GetStreamFromPath(cropscollection[i].ToString());

                    _fileServiceDependency.SavePictureTemporal("before.jpg", before_photo, PaxId, "TemporalBefore");
                    await Task.Delay(500);
                }

                List<string> before_images = _fileServiceDependency.LoadAllPictures(PaxId, "TemporalBefore");

                for (int i = 0; i < before_images.Count; i++)
                {
                    BeforeImagesList.Add(new MediaFile()
                    {
                        ImageUrl = before_images[i].ToString(),
                        SelectedImage = false,
                        ImageSelectionDotIsVisible = false
                    });
                    // Recomputed after each add so the strip width follows the image count.
                    WidthCollectionBefore = 133 * BeforeImagesList.Count;
                    await Task.Delay(300);
                }
            }
            catch (Exception appException)
            {
                System.Console.WriteLine(appException);
                _appLoggerService.AddError(appException);
            }
        }

        /// <summary>
        /// Used by Done: saves the displayed images, then clears the strip.
        /// </summary>
        private async Task AddBeforePhotos()
        {
            try
            {
                await AddBeferePhotos();
                BeforeImagesList.Clear();
            }
            catch (Exception appException)
            {
                PrintExceptions(appException);
                _appLoggerService.AddError(appException);
            }
        }

        /// <summary>
        /// Saves each displayed image into "Before" as "&lt;name&gt;_before.jpg". It then empties
        /// "TemporalBefore" even when no images were shown. Errors are logged here and not
        /// rethrown, so the RunSafe wrappers around calls to this method do not see them.
        /// </summary>
        public async Task AddBeferePhotos()
        {
            try
            {
                if (BeforeImagesList.Count > 0)
                {
                    for (int i = 0; i < BeforeImagesList.Count; i++)
                    {
                        Stream before_photo = _fileServiceDependency.GetStreamFromPath(BeforeImagesList[i].ImageUrl.ToString());
                        var prefix = Path.GetFileNameWithoutExtension(BeforeImagesList[i].ImageUrl) + "_";
                        await Task.Delay(500);
                        _fileServiceDependency.SavePicture(prefix + "before.jpg", "NO DATE", before_photo, PaxId, "Before");

                        await Task.Delay(500);
                    }
                }

                _fileServiceDependency.DeleteTemporalFiles(PaxId, "TemporalBefore");

                // Navigates to the gallery only when no caller has claimed navigation through
                // NavigateToCropper.
                if (!NavigateToCropper)
                    await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/TabNavigator?selectedTab=GalleryPage", false);

            }
            catch (Exception appException)
            {
                System.Console.WriteLine(appException);
                _appLoggerService.AddError(appException);
            }
        }

        public async Task ShowWarningPop()
        {
            // The title is upper-cased before it is shown.
            await _popupMessageService.CustomMessage("Sorry!".ToUpper(),
                "You can't add an After Photo until your specialist has entered your treatment information.", "OK", "warning.png");
        }

        private void SetCurrentSelectedImage()
        {
            // Exactly the image whose path equals SelectedImage is marked and gets a white
            // background; all others are cleared. When SelectedImage is empty, none matches.
            BeforeImagesList?.ForEach((image) =>
            {
                image.SelectedImage = image.ImageUrl == SelectedImage;
                image.BackgroundSelected = image.SelectedImage ? "White" : "Transparent";
            });
            RaisePropertyChanged(nameof(IsTrashIconVisible));
        }

        /// <summary>
        /// Asks for confirmation unless the user has chosen not to be asked again; the stored
        /// preference defaults to true. Closing the prompt without accepting deletes nothing.
        /// </summary>
        private async Task DeletePhoto()
        {
            if (Preferences.Get("shouldShowDeletionPrompt", true))
            {
                var prompt = new GalleryDeletePhotoPrompt();

                prompt.OnAccept += async (s, e) =>
                {
                    // Stores the inverse of DoNotAskAgain, so ticking it makes later deletions go
                    // straight to RemoveImage.
                    Preferences.Set("shouldShowDeletionPrompt", !e.DoNotAskAgain);
                    await PopupNavigation.Instance.PopAsync();
                    await RemoveImage();
                };

                await PopupNavigation.Instance.PushAsync(prompt);
            }
            else
            {
                await RemoveImage();
            }
        }

        /// <summary>
        /// Deletes the file at SelectedImage, clears the selection and reloads the strip from the
        /// "Before" folder. It then recomputes the treatment flag and returns to the gallery once
        /// no images remain.
        /// </summary>
        private async Task RemoveImage()
        {
            DependencyService.Get<IFileService>()?.DeleteFile(SelectedImage);
            SelectedImage = string.Empty;
            RaisePropertyChanged(nameof(IsTrashIconVisible));
            GetBeforeImages();
            TreatmentsHaveBeenMade();
            // After the reload, a count of zero means the last saved before photo was deleted, so
            // there is nothing left to show.
            if (BeforeImagesList.Count == 0)
            {
                await RunSafe(GoBackToGallery());
            }
        }

        /// <summary>
        /// In see-all mode this needs at least one treatment and at least one image; otherwise any
        /// treatment is enough. A null list gives false.
        /// </summary>
        private void TreatmentsHaveBeenMade()
        {
            var isTreamtentsListly = false;
            if (treatmentList != null)
            {
                if (SeeAllPhotos)
                {
                    isTreamtentsListly = treatmentList.Any() && BeforeImagesList.Count > 0;
                }
                else
                {
                    isTreamtentsListly = treatmentList.Any();
                }
            }

            IsThereTreatments = isTreamtentsListly;
        }

        private void GetBeforeImages()
        {
            // Lists the saved "Before" pictures and shows their selection dots, unlike the
            // crop-loading path.
            var images = DependencyService.Get<IFileService>().LoadAllPictures(PaxId, "Before");
            BeforeImagesList?.Clear();
            images?.ForEach(image =>
            {
                var mediaFile = new MediaFile
                {
                    ImageUrl = image,
                    ImageSelectionDotIsVisible = true,
                    BackgroundSelected = "Transparent"
                };
                BeforeImagesList?.Add(mediaFile);
            });
            // Set once after the whole list is filled, with no per-image pause.
            WidthCollectionBefore = 133 * BeforeImagesList.Count;
        }

        /// <summary>
        /// In see-all mode nothing needs saving, so the method only returns to the gallery.
        /// Otherwise it saves; with NavigateToCropper false, AddBeferePhotos navigates to the
        /// gallery itself.
        /// </summary>
        private async Task Done()
        {
            if (SeeAllPhotos)
            {
                await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/TabNavigator?selectedTab=GalleryPage", false);
            }
            else
            {
                await AddBeforePhotos();
            }
        }

        private async Task GetTreatments()
        {
            // Replaces the list with the service result, then updates IsThereTreatments from it.
            treatmentList = await _galleryService.FillTreatmentDates();
            TreatmentsHaveBeenMade();
        }

        #endregion
    }
}
