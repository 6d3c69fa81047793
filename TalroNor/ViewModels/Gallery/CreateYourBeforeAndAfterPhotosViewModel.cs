/*
 * Drives a screen where the user picks one before photo and one after photo for a treatment, then
 * moves on to a merge screen. On arrival it reads the treatment date, the link and the file-date
 * list from the navigation parameters, and starts loading the treatment's provider name and
 * product names from the gallery service. Both photo strips are filled from the device file
 * service for the current pax id. Each item's selected flag and background follow MyBeforePhoto
 * and MyAfterPhoto, where the string NOPHOTO means nothing is chosen. Next is enabled only when
 * both picks differ from NOPHOTO. Deleting a chosen photo removes its file, rebuilds its strip and
 * clears the pick, and the screen returns to the gallery tab once both strips are empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Interfaces;
using TalroNor.Models;
using Prism.Common;
using TalroNorSQLite;
using TalroNor.Services;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using TalroNor.Common.Enums;
using TalroNor.Common.Services.Utils;

namespace TalroNor.ViewModels.Gallery
{
    public class CreateYourBeforeAndAfterPhotosViewModel : ViewModelBase
    {
        #region Fields
        public DelegateCommand NextMergeBeforeAfterPhotosCommand { get; set; }
        public DelegateCommand ItemSelectedCommand;
        public DelegateCommand LoadDataItemsCommand;
        public DelegateCommand GoBackToSelectTreatmentCommand { get; set; }
        public DelegateCommand ReloadBeforeImagesCommand;
        public DelegateCommand ReloadAfterImagesCommand;
        public DelegateCommand DeleteBeforeImageCommand { get; set; }
        public DelegateCommand DeleteAfterImageCommand { get; set; }

        private readonly IGalleryService _galleryService;
        private readonly IPictureService _pictureService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly IAppLoggerService _appLoggerService;

        /// <summary>
        /// NOPHOTO marks that no before photo is chosen. Every readiness check compares against
        /// this exact string, so this initial value keeps Next disabled until a real path is
        /// assigned.
        /// </summary>
        private string mybeforephoto = "NOPHOTO";
        private bool _showTrashIconAfter;
        private bool _showtrashiconbefore;
        private string myafterphoto = "NOPHOTO";
        /// <summary>
        /// Strip widths are a fixed per-item width times the item count. The reload methods use 122
        /// per item, while the initial load uses 130.
        /// </summary>
        private int _widthCollectionBefore;
        private int _widthCollectionAfter;
        private string _mylinkselected;
        private string datefielsselected;
        private string idpax;
        private string mytreatmentlocation;
        private string mytreatmentdate;
        private string mytreatmentdatevisual;
        private string mytreatmentactivity;
        private string _textcolorlabel;
        private bool _isNextButtonActive;
        private int _currentbeforeimage;
        private int _totalheight;
        private int _currentafterimage;
        /// <summary>
        /// Received as MyAfterListDates on arrival and handed back under the same key when
        /// returning to SelectTreatmentDate.
        /// </summary>
        private List<string> _datesFiles;
        #endregion

        #region Properties
        public bool ShowTrashIconAfter
        {
            get
            {
                return _showTrashIconAfter;
            }
            set { SetProperty(ref _showTrashIconAfter, value); }
        }

        public bool ShowTrashIconBefore
        {
            get
            {
                return _showtrashiconbefore;
            }
            set { SetProperty(ref _showtrashiconbefore, value); }
        }

        public string MyBeforePhoto
        {
            get
            {
                return mybeforephoto;
            }
            set { SetProperty(ref mybeforephoto, value); }
        }
        /// <summary>
        /// Both strips are cleared and rebuilt rather than patched, so item selection state lasts
        /// only until the next reload.
        /// </summary>
        public ObservableCollection<MediaFile> ImagenesBefore { get; set; } = new ObservableCollection<MediaFile>();
        public ObservableCollection<MediaFile> ImagenesAfter { get; set; } = new ObservableCollection<MediaFile>();
        public int WidthCollectionBefore
        {
            get
            {
                return _widthCollectionBefore;
            }
            set { SetProperty(ref _widthCollectionBefore, value); }
        }
        public int WidthCollectionAfter
        {
            get
            {
                return _widthCollectionAfter;
            }
            set { SetProperty(ref _widthCollectionAfter, value); }
        }
        public string MyLinkSelected
        {
            get
            {
                return _mylinkselected;
            }
            set { SetProperty(ref _mylinkselected, value); }
        }
        public string MyAfterPhoto
        {
            get
            {
                return myafterphoto;
            }
            set { SetProperty(ref myafterphoto, value); }
        }
        public string DateFilesSelected
        {
            get
            {
                return datefielsselected;
            }
            set { SetProperty(ref datefielsselected, value); }
        }
        public string IdPax
        {
            get
            {
                return idpax;
            }
            set { SetProperty(ref idpax, value); }
        }
        public string MyTreatmentLocation
        {
            get
            {
                return mytreatmentlocation;
            }
            set { SetProperty(ref mytreatmentlocation, value); }
        }
        public string MyTreatmentDate
        {
            get
            {
                return mytreatmentdate;
            }
            set { SetProperty(ref mytreatmentdate, value); }
        }
        public string MyTreatmentDateVisual
        {
            get
            {
                return mytreatmentdatevisual;
            }
            set { SetProperty(ref mytreatmentdatevisual, value); }
        }
        public string MyTreatmentActivity
        {
            get
            {
                return mytreatmentactivity;
            }
            set { SetProperty(ref mytreatmentactivity, value); }
        }
        /// <summary>
        /// Product names from the treatment's line items, also passed to the merge screen as
        /// MyTreatmentDetails.
        /// </summary>
        public ObservableCollection<TreatmentProductName> TreatmentDetails { get; set; } = new ObservableCollection<TreatmentProductName>();
        public string TextColorLabel
        {
            get
            {
                return _textcolorlabel;
            }
            set { SetProperty(ref _textcolorlabel, value); }
        }
        public bool IsNextButtonActive
        {
            get
            {
                return _isNextButtonActive;
            }
            set { SetProperty(ref _isNextButtonActive, value); }
        }
        public int CurrentBeforeImage
        {
            get
            {
                return _currentbeforeimage;
            }
            set { SetProperty(ref _currentbeforeimage, value); }
        }
        public int TotalHeight
        {
            get
            {
                return _totalheight;
            }
            set { SetProperty(ref _totalheight, value); }
        }
        public int CurrentAfterImage
        {
            get
            {
                return _currentafterimage;
            }
            set { SetProperty(ref _currentafterimage, value); }
        }
        public List<string> DatesFiles
        {
            get
            {
                return _datesFiles;
            }
            set { SetProperty(ref _datesFiles, value); }
        }
        #endregion

        #region Ctor
        public CreateYourBeforeAndAfterPhotosViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IGalleryService galleryService,
            IAppNavigationService appNavigationService,
            IPictureService pictureService,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            // ObservesCanExecute ties both navigation commands' CanExecute to
            // ViewModelBaseAllowTap and re-evaluates them whenever that property raises a change.
            NextMergeBeforeAfterPhotosCommand = new DelegateCommand(async () => await RunSafe(MergeBeforeAndAfter())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            GoBackToSelectTreatmentCommand = new DelegateCommand(async () => await RunSafe(GoBackToSelectTreatmentTask())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            ItemSelectedCommand = new DelegateCommand(SetCurrentItemBeforeAfter);
            // Goes through SetCurrenDataItems, which retries the load once on failure.
            LoadDataItemsCommand = new DelegateCommand(async () => await SetCurrenDataItems());
            ReloadBeforeImagesCommand = new DelegateCommand(() => ReloadBeforeImages());
            ReloadAfterImagesCommand = new DelegateCommand(() => ReloadAfterImages());
            DeleteBeforeImageCommand = new DelegateCommand(async () => await DeleteBeforeImageTask());
            DeleteAfterImageCommand = new DelegateCommand(async () => await DeleteAfterImageTask());
            _pictureService = pictureService;
            _galleryService = galleryService;
            _appNavigationService = appNavigationService;
            _appLoggerService = appLoggerService;
        }

        /// <summary>
        /// Errors from saving the status key or from navigating are printed and logged, and the
        /// user stays on this screen.
        /// </summary>
        async Task GoBackToSelectTreatmentTask()
        {
            try
            {
                await Insert.SaveKey("NAVIGATION_STATUS", "BackFromCreateYourBefore");
                var myParams = new Dictionary<string, object>
                    {
                        { "MyAfterListDates",  DatesFiles}
                    };
                await _appNavigationService.NavigateTo(NavigationService, "/SelectTreatmentDate", myParams, false);
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Order matters: the file is deleted, then the strip is rebuilt, then the pick is cleared
        /// and highlights are refreshed, and only then is a return to the gallery considered.
        /// </summary>
        async Task DeleteBeforeImageTask()
        {
            try
            {
                _pictureService.DeletePicture(MyBeforePhoto, await GetPaxId());
                // The reload runs while MyBeforePhoto still holds the deleted path. If that path
                // is no longer listed, no item is marked selected.
                ReloadBeforeImages();
                MyBeforePhoto = "NOPHOTO";
                // With MyBeforePhoto now NOPHOTO, this clears every highlight in the before strip
                // and turns Next off, since readiness needs both picks.
                SetCurrentItemBeforeAfter();
                // Navigates away only when both strips are now empty. Otherwise the screen stays,
                // and the trash icon is hidden on the next line.
                await GoBackToGallery();
                ShowTrashIconBefore = false;
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Mirrors DeleteBeforeImageTask for the after strip, whose pictures come from the
        /// AfterNewAdded set.
        /// </summary>
        async Task DeleteAfterImageTask()
        {
            try
            {
                _pictureService.DeletePicture(MyAfterPhoto, await GetPaxId());
                ReloadAfterImages();
                MyAfterPhoto = "NOPHOTO";
                SetCurrentItemBeforeAfter();
                await GoBackToGallery();
                ShowTrashIconAfter = false;
            }
            catch (Exception ex)
            {
                PrintExceptions(ex);
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Rebuilds the after strip from the AfterNewAdded pictures for IdPax. The item equal to
        /// MyAfterPhoto gets SelectedImage true and a White background, and the rest get
        /// Transparent. Errors are logged and the strip may be left partly filled.
        /// </summary>
        private void ReloadAfterImages()
        {
            try
            {
                var imagenes = DependencyService.Get<IFileService>().LoadAllPictures(IdPax, "AfterNewAdded");
                ImagenesAfter.Clear();
                imagenes.ForEach(element =>
                {
                    if (element.Equals(MyAfterPhoto))
                    {
                        ImagenesAfter.Add(new MediaFile() { ImageUrl = element.ToString(), SelectedImage = true, BackgroundSelected = "White" });
                    }
                    else
                    {
                        ImagenesAfter.Add(new MediaFile() { ImageUrl = element.ToString(), SelectedImage = false, BackgroundSelected = "Transparent" });
                    }
                });
                // Example: 3 pictures give a width of 3 × 122 = 366.
                WidthCollectionAfter = 122 * ImagenesAfter.Count;
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Same rebuild as ReloadAfterImages, but for the Before pictures, matched against
        /// MyBeforePhoto.
        /// </summary>
        private void ReloadBeforeImages()
        {
            try
            {
                var imagenes = DependencyService.Get<IFileService>().LoadAllPictures(IdPax, "Before");
                ImagenesBefore.Clear();
                imagenes.ForEach(element =>
                {
                    if (element.Equals(MyBeforePhoto))
                    {
                        ImagenesBefore.Add(new MediaFile() { ImageUrl = element.ToString(), SelectedImage = true, BackgroundSelected = "White" });
                    }
                    else
                    {
                        ImagenesBefore.Add(new MediaFile() { ImageUrl = element.ToString(), SelectedImage = false, BackgroundSelected = "Transparent" });
                    }
                });
                WidthCollectionBefore = 122 * ImagenesBefore.Count;
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Runs the load once and, if an exception escapes RunSafe, runs it one more time. A second
        /// failure is not caught here. Each attempt is followed by a one-second wait before the
        /// task completes.
        /// </summary>
        private async Task SetCurrenDataItems()
        {
            try
            {
                await RunSafe(SetCurrenDataItemsToMerge());
                await Task.Delay(1000);
            }
            catch
            {
                await RunSafe(SetCurrenDataItemsToMerge());
                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// The pax id is fetched first because both file lookups are keyed by it. Both strips are
        /// then rebuilt with every item unselected.
        /// </summary>
        private async Task SetCurrenDataItemsToMerge()
        {
            try
            {
                IdPax = await GetPaxId();
                ImagenesAfter.Clear();
                ImagenesBefore.Clear();
                DependencyService.Get<IFileService>().LoadAllPictures(IdPax, "AfterNewAdded").ForEach(element =>
                {
                    ImagenesAfter.Add(new MediaFile() { ImageUrl = element.ToString(), SelectedImage = false, BackgroundSelected = "Transparent" });
                });
                // Uses 130 per item here, against 122 in the reload methods. So 2 after pictures
                // give 260 now and 244 after a reload.
                WidthCollectionAfter = 130 * ImagenesAfter.Count;

                DependencyService.Get<IFileService>().LoadAllPictures(IdPax, "Before").ForEach(element =>
                {
                    ImagenesBefore.Add(new MediaFile() { ImageUrl = element.ToString(), SelectedImage = false, BackgroundSelected = "Transparent" });
                });
                WidthCollectionBefore = 130 * ImagenesBefore.Count;

                // With exactly one picture on each side, the existing picks are reapplied to the
                // fresh items. With any other count the fresh items stay unselected, even when
                // picks are set.
                if (ImagenesBefore.Count == 1 && ImagenesAfter.Count == 1)
                {
                    SetCurrentItemBeforeAfter();
                }
                // Readiness comes from the picks, not from the strips, so a pick kept from earlier
                // still enables Next here.
                if (MyAfterPhoto != "NOPHOTO" && MyBeforePhoto != "NOPHOTO")
                {
                    TextColorLabel = "#47807B";
                    IsNextButtonActive = true;
                }
                else
                {
                    TextColorLabel = "#BABABA";
                    IsNextButtonActive = false;
                }
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Syncs each item's highlight with the current picks by comparing its ImageUrl to the
        /// chosen path. If a strip holds duplicate URLs, every matching item is highlighted.
        /// </summary>
        private void SetCurrentItemBeforeAfter()
        {
            try
            {
                ImagenesBefore.ForEach(image =>
                {
                    image.SelectedImage = image.ImageUrl == MyBeforePhoto;
                    image.BackgroundSelected = image.SelectedImage ? "White" : "Transparent";
                });
                ImagenesAfter.ForEach(image =>
                {
                    image.SelectedImage = image.ImageUrl == MyAfterPhoto;
                    image.BackgroundSelected = image.SelectedImage ? "White" : "Transparent";
                });
                // Same readiness rule as in the load. Both picks set gives the active label color
                // and enables Next. Either pick at NOPHOTO gives the grey color and disables it.
                if (MyBeforePhoto != "NOPHOTO" && MyAfterPhoto != "NOPHOTO")
                {
                    TextColorLabel = "#47807B";
                    IsNextButtonActive = true;
                }
                else
                {
                    TextColorLabel = "#BABABA";
                    IsNextButtonActive = false;
                }
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }
        #endregion

        #region Overrides
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // When modalClosing is true, the method returns before reading parameters or logging,
            // so the current state is kept.
            if (parameters.TryGetValue("modalClosing", out bool toClose) && toClose) return;
            try
            {
                // A failed cast stops at that parameter and is logged. Values read before it stay
                // assigned, and later ones are skipped.
                MyTreatmentDate = (string)parameters["MyTreatmentDate"];
                MyLinkSelected = (string)parameters["MyLinkSelected"];
                DateFilesSelected = (string)parameters["DateFilesSelected"];
                // Started without awaiting because it returns void. It runs until its first await,
                // then DatesFiles is assigned while the lookup continues. Its own errors are
                // logged inside it.
                LoadTreatmentsDetails(MyLinkSelected);
                DatesFiles = (List<string>)parameters["MyAfterListDates"];
            }
            catch (Exception ae)
            {
                _appLoggerService.AddError(ae);
            }
            // The navigation entry is logged on a thread-pool task, even when reading the
            // parameters failed.
            await Task.Run(() =>
            {
                _appLoggerService.AddNavigationEntry(Screens.CreateYourBeforeAndAfterPhotosViewModel);
            });
        }

        /// <summary>
        /// Looks up the treatment by MyTreatmentDate and the pax id, falling back to pax id "1"
        /// when GetPaxId returns null. A null response leaves the location and details unchanged.
        /// </summary>
        private async void LoadTreatmentsDetails(string myLinkSelected)
        {
            try
            {
                var myPaxId = await GetPaxId() ?? "1";
                TreatmentActivityResponse treatmentResponse = await _galleryService.GetTreatmentFromHref(MyTreatmentDate, myPaxId);
                if (treatmentResponse != null)
                {
                    MyTreatmentLocation = treatmentResponse.hcpName;
                    TreatmentDetails.Clear();
                    foreach (var element in treatmentResponse.treatmentLineItems)
                    {
                        TreatmentDetails.Add(new TreatmentProductName() { Name = element.product.name });
                    }
                    // Height grows by 35 per product line, so 4 products give 140.
                    TotalHeight = TreatmentDetails.Count * 35;
                }

            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }
        #endregion

        #region Private methodes

        /// <summary>
        /// Does nothing when either pick is NOPHOTO. Otherwise both strips are emptied before
        /// navigating, so they stay empty until reloaded. The picks, location, date and product
        /// list go to the merged-photo screen.
        /// </summary>
        private async Task MergeBeforeAndAfter()
        {
            try
            {
                if (MyBeforePhoto != "NOPHOTO" && MyAfterPhoto != "NOPHOTO")
                {
                    ImagenesAfter.Clear();
                    ImagenesBefore.Clear();
                    var myParams = new Dictionary<string, object>
                    {
                        { "MyBeforePhoto", MyBeforePhoto },
                        { "MyAfterPhoto", MyAfterPhoto },
                        { "MyTreatmentLocation", MyTreatmentLocation},
                        { "MyTreatmentDate", MyTreatmentDate},
                        { "MyTreatmentDetails", TreatmentDetails}
                    };
                    await _appNavigationService.NavigateTo(NavigationService, "HereYourBeforeAfterMergedPhotosContent", myParams, true);
                }
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        /// <summary>
        /// Navigates only when both strips are empty. The leading slash makes the URI absolute, so
        /// the stack is rebuilt as HamburguerMenu then TabNavigator with the Gallery tab selected.
        /// Both trailing flags are true, requesting modal and animated navigation.
        /// </summary>
        private async Task GoBackToGallery()
        {
            if (ImagenesBefore.Count() == 0 && ImagenesAfter.Count() == 0)
                await NavigationService.NavigateAsync("/HamburguerMenu/TabNavigator?selectedTab=Gallery", null, true, true);
        }
        #endregion
    }
}
