/*
 * LoadItems fills the treatment dates and then the photo lists. ReloadImages rebuilds both lists
 * from the device and drops any selection whose file is gone; MarkSelection then repaints the
 * highlights and enables the merge. Choosing a treatment needs two commands in order:
 * UpdateDateIndexCommand finds the index of the date whose folder matches DirectoryName, then
 * UpdateTreatmentSelectedCommand turns that index into SelectedDateTreatment. The two selected
 * paths, the date and PaxId are the state all methods share, and PaxId must be loaded before any
 * folder is listed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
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
using Xamarin.Forms;

namespace TalroNor.ViewModels
{
    /// <summary>
    /// Skip ahead: a merged photo from photos already kept, one before photo and one after photo
    /// of a treatment. After photos are kept per treatment date (the folder SelectTreatmentDate
    /// saves them in), so choosing one also chooses its treatment, and choosing a date shows only
    /// its after photos.
    /// </summary>
    public class SkipAheadViewModel : ViewModelBase
    {
        private readonly IGalleryService _galleryService;
        private readonly IPictureService _pictureService;
        private readonly IAppLoggerService _appLoggerService;
        /// <summary>
        /// Resolved through DependencyService in the constructor rather than injected; it gives the
        /// picture paths kept in one folder.
        /// </summary>
        private readonly IFileService _fileService;
        private string _beforeImageSelected;
        private string _afterImageSelected;
        private bool _showTrashIconBefore;
        private bool _showTrashIconAfter;
        private string _selectedDateTreatment;
        private int _heightlist;
        private bool _isDropdownSelected;
        private bool _isButtonPressAvailable;

        public ObservableCollection<MediaFile> ImagenesBefore { get; } = new ObservableCollection<MediaFile>();
        public ObservableCollection<MediaFile> ImagenesAfter { get; } = new ObservableCollection<MediaFile>();
        public ObservableCollection<string> TreatmentDates { get; } = new ObservableCollection<string>();

        public string BeforeImageSelected
        {
            get => _beforeImageSelected;
            set => SetProperty(ref _beforeImageSelected, value);
        }
        public string AfterImageSelected
        {
            get => _afterImageSelected;
            set => SetProperty(ref _afterImageSelected, value);
        }
        public bool ShowTrashIconBefore
        {
            get => _showTrashIconBefore;
            set => SetProperty(ref _showTrashIconBefore, value);
        }
        public bool ShowTrashIconAfter
        {
            get => _showTrashIconAfter;
            set => SetProperty(ref _showTrashIconAfter, value);
        }
        public string SelectedDateTreatment
        {
            get => _selectedDateTreatment;
            set => SetProperty(ref _selectedDateTreatment, value);
        }
        public int Heightlist
        {
            get => _heightlist;
            set => SetProperty(ref _heightlist, value);
        }
        public bool IsDropdownSelected
        {
            get => _isDropdownSelected;
            set => SetProperty(ref _isDropdownSelected, value);
        }
        public bool IsButtonPressAvailable
        {
            get => _isButtonPressAvailable;
            set => SetProperty(ref _isButtonPressAvailable, value);
        }
        /// <summary>
        /// -1 means no date matched, and UpdateTreatmentSelected ignores it then, so the index is
        /// only used when it points into TreatmentDates.
        /// </summary>
        public int SelectedIndexDate { get; set; } = -1;
        /// <summary>The folder of the after photo last tapped.</summary>
        public string DirectoryName { get; set; }

        public DelegateCommand LoadDataCurreItemsSkipCommand { get; }
        public DelegateCommand ItemSelectedCommand { get; }
        public DelegateCommand UpdateDateIndexCommand { get; }
        public DelegateCommand UpdateTreatmentSelectedCommand { get; }
        public DelegateCommand ReloadAllAfterImagesCommand { get; }
        public DelegateCommand ShowTreatmentDatesListCommand { get; }
        public DelegateCommand DeleteBeforeImageCommand { get; }
        public DelegateCommand DeleteAfterImageCommand { get; }
        public DelegateCommand CreateBeforeAfterGoCommand { get; }
        public DelegateCommand GoBackToGalleryMainPageCommand { get; }

        public SkipAheadViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IGalleryService galleryService,
            IPictureService pictureService,
            IAppLoggerService appLoggerService)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            _galleryService = galleryService;
            _pictureService = pictureService;
            _appLoggerService = appLoggerService;
            _fileService = DependencyService.Get<IFileService>();
            // Only LoadItems runs under RunSafe; the selection, reload and delete commands run
            // synchronously and have no tap gate.
            LoadDataCurreItemsSkipCommand = new DelegateCommand(async () => await RunSafe(LoadItems()));
            ItemSelectedCommand = new DelegateCommand(MarkSelection);
            UpdateDateIndexCommand = new DelegateCommand(() =>
                SelectedIndexDate = TreatmentDates.ToList().FindIndex(date => AfterFolder(date) == Path.GetFileName(DirectoryName)));
            UpdateTreatmentSelectedCommand = new DelegateCommand(UpdateTreatmentSelected);
            ReloadAllAfterImagesCommand = new DelegateCommand(ReloadImages);
            // Each date row gets 30 units, so four dates open the list to 120; closing the
            // dropdown sets 0.
            ShowTreatmentDatesListCommand = new DelegateCommand(() => Heightlist = IsDropdownSelected ? TreatmentDates.Count * 30 : 0);
            DeleteBeforeImageCommand = new DelegateCommand(() => DeleteImage(BeforeImageSelected));
            DeleteAfterImageCommand = new DelegateCommand(() => DeleteImage(AfterImageSelected));
            CreateBeforeAfterGoCommand = new DelegateCommand(async () => await RunSafe(CreateBeforeAfter())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            // The leading slash makes this an absolute URI that rebuilds the menu and tabs, and
            // selectedTab opens the Gallery tab.
            GoBackToGalleryMainPageCommand = new DelegateCommand(async () => await RunSafe(NavToPath("/HamburguerMenu/TabNavigator?selectedTab=GalleryPage"))).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        /// <summary>The folder of a treatment date's after photos, named as SelectTreatmentDateViewModel names it.</summary>
        private static string AfterFolder(string date)
        {
            // If the date does not parse, td stays default(DateTime) and the folder name becomes
            // After111000.
            DateTime.TryParseExact(date, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime td);
            // Parts are joined without padding, so 03/05/2024 gives After352024000. The three time
            // parts are always zero, because both the date-only format and the default value are
            // at midnight.
            return $"After{td.Month}{td.Day}{td.Year}{td.Hour}{td.Minute}{td.Second}";
        }

        private async Task LoadItems()
        {
            _appLoggerService.AddNavigationEntry(Screens.GalleryBeforePhotos);
            // PaxId is set before ReloadImages because every folder listing is keyed by it.
            PaxId = await GetPaxId();
            // Dates are refilled before the photos, since the after photos are read from each
            // date's folder.
            TreatmentDates.Clear();
            (await _galleryService.FillTreatmentDates()).ForEach(TreatmentDates.Add);
            ReloadImages();
        }

        /// <summary>Keeps the choices still on the device.</summary>
        private void ReloadImages()
        {
            // All before photos share one folder, whatever the treatment.
            var before = _fileService.LoadAllPictures(PaxId, "Before");
            // With no date chosen, the after list spans every date's folder; once one is chosen,
            // it holds only that date's folder.
            var dates = SelectedDateTreatment == null ? TreatmentDates.ToList() : new List<string> { SelectedDateTreatment };
            var after = dates.SelectMany(date => _fileService.LoadAllPictures(PaxId, AfterFolder(date))).ToList();
            // A selection whose file was deleted, or that falls outside the chosen date, is
            // cleared here. MarkSelection then also turns off its trash icon and the merge button.
            if (!before.Contains(BeforeImageSelected)) BeforeImageSelected = null;
            if (!after.Contains(AfterImageSelected)) AfterImageSelected = null;
            // Fill creates new MediaFile objects, so the highlight flags are lost until
            // MarkSelection below sets them again.
            Fill(ImagenesBefore, before);
            Fill(ImagenesAfter, after);
            MarkSelection();
        }

        private static void Fill(ObservableCollection<MediaFile> list, List<string> paths)
        {
            list.Clear();
            paths.ForEach(path => list.Add(new MediaFile { ImageUrl = path }));
        }

        private void MarkSelection()
        {
            foreach (var image in ImagenesBefore.Concat(ImagenesAfter))
            {
                image.SelectedImage = image.ImageUrl == BeforeImageSelected || image.ImageUrl == AfterImageSelected;
                image.BackgroundSelected = image.SelectedImage ? "White" : "Transparent";
            }
            ShowTrashIconBefore = BeforeImageSelected != null;
            ShowTrashIconAfter = AfterImageSelected != null;
            // The merge needs a before photo, an after photo and a date; the date is set only
            // through UpdateTreatmentSelected.
            IsButtonPressAvailable = BeforeImageSelected != null && AfterImageSelected != null && SelectedDateTreatment != null;
        }

        private void UpdateTreatmentSelected()
        {
            // Takes the date at the index UpdateDateIndexCommand found. When no after photo is
            // chosen or no date matched, SelectedDateTreatment keeps its earlier value.
            if (AfterImageSelected != null && SelectedIndexDate >= 0)
                SelectedDateTreatment = TreatmentDates[SelectedIndexDate];
            MarkSelection();
        }

        private void DeleteImage(string path)
        {
            // Reloading after the delete drops the deleted path from its list and clears it as a
            // selection.
            _pictureService.DeletePicture(path, PaxId);
            ReloadImages();
        }

        private async Task CreateBeforeAfter()
        {
            // The command itself is gated only by ViewModelBaseAllowTap, so this stops it from
            // running without all three values.
            if (!IsButtonPressAvailable) return;
            await NavToPath("HereYourBeforeAfterMergedPhotosContent", new NavigationParameters
            {
                { "MyBeforePhoto", BeforeImageSelected },
                { "MyAfterPhoto", AfterImageSelected },
                { "MyTreatmentDate", SelectedDateTreatment }
            }, true);
        }
    }
}
