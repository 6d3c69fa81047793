/*
 * Lets the user pick a treatment date and collects the "after" crop images dated later than that
 * treatment, then copies them into picture folders and moves on to the before-and-after page.
 * InitializeAsync fills Headers and TreatmentDates from the rewards activity headers of the last
 * year. OnNavigatedTo takes the crop date list passed as "MyAfterListDates" into DatesFiles and
 * starts loading images, which fills Imagenes and Photos from the "TemporalAfter" folder. Setting
 * SelectedIndexDate to an index filters Photos against SelectedDateTreatment, and the create
 * command repeats that filter before saving and navigating. DatesFiles must be set before any
 * loader or filter runs, and Photos must be loaded before filtering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using TalroNor.CORE.Interfaces.Storage;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using TalroNor.Models;
using TalroNor.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using TalroNor.Models;
using System.Threading.Tasks;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Common.Services.Utils;
using TalroNor.Common.DTOs;
using Xamarin.Forms;


namespace TalroNor.ViewModels
{
    public class SelectTreatmentDateViewModel : ViewModelBase, IInitializeAsync
    {
        /// <summary>
        /// Declare and bind corresponding views properties and commands you need me I provide as a sample
        /// </summary>
        private int _heightlist = 0;
        public int Heightlist
        {
            get { return _heightlist; }
            set => SetProperty(ref _heightlist, value);
        }

        private bool _isdropdownselected = false;
        public bool IsDropdownSelected
        {
            get { return _isdropdownselected; }
            set => SetProperty(ref _isdropdownselected, value);
        }

        /// <summary>
        /// Each header is a TREATMENT activity; CreateBeforeAndAfterMerge looks up the header whose
        /// Date equals SelectedDateTreatment to get its details link.
        /// </summary>
        public ObservableCollection<TalroNor.Models.Header> Headers { get; set; }
        public ObservableCollection<string> TreatmentDates { get; set; }
        public ObservableCollection<TreatmentProductName> TreatmentData { get; set; }
        public ObservableCollection<MediaFile> Media { get; set; } = new ObservableCollection<MediaFile>();
        /// <summary>
        /// Images shown in the after list; the load, filter and merge steps clear and rebuild it,
        /// and its count drives WidthCollectionAfter and the guard in CreateBeforeAndAfterMerge.
        /// </summary>
        public ObservableCollection<MediaFile> Imagenes { get; set; } = new ObservableCollection<MediaFile>();
        public ObservableCollection<ImageCropped> ImageCroppedsList { get; set; } = new ObservableCollection<ImageCropped>();

        private string _selectedtreatmentdate;
        private int _widthCollectionAfter;
        public string SelectedDateTreatment
        {
            get => _selectedtreatmentdate;
            set => SetProperty(ref _selectedtreatmentdate, value);
        }

        public int WidthCollectionAfter
        {
            get => _widthCollectionAfter;
            set => SetProperty(ref _widthCollectionAfter, value);
        }

        /* Remember ALWAYS Correctly Initialise your variables. */
        private List<string> photos;
        /// <summary>
        /// Full paths of every image in the "TemporalAfter" folder, set at the end of
        /// LoadAfterImagesTask; the date filters pick from this list by index.
        /// </summary>
        public List<string> Photos
        {
            get => photos;
            set => SetProperty(ref photos, value);
        }

        private List<string> _originalDatesfiles;
        /// <summary>
        /// OnNavigatedTo assigns the same list instance as DatesFiles, so items added to one later
        /// also appear in the other.
        /// </summary>
        public List<string> OriginalDatesFiles
        {
            get => _originalDatesfiles;
            set => SetProperty(ref _originalDatesfiles, value);
        }

        /* List to storage Crops On created Date files */
        private List<string> datesfiles;
        /// <summary>
        /// Each entry starts with a date in MM/dd/yyyy form followed by a space, as written by
        /// AddMoreAfterImagesTask; only the part before the first space is parsed.
        /// </summary>
        public List<string> DatesFiles
        {
            get => datesfiles;
            set => SetProperty(ref datesfiles, value);
        }

        private string datefilesselected;
        public string DateFilesSelected
        {
            get => datefilesselected;
            set => SetProperty(ref datefilesselected, value);
        }

        private string myafterphoto;
        public string MyAfterPhoto
        {
            get => myafterphoto;
            set => SetProperty(ref myafterphoto, value);
        }

        private string idpaxselected;
        public string IdPaxSelected
        {
            get => idpaxselected;
            set => SetProperty(ref idpaxselected, value);
        }

        Stream mybeforephoto_stream;
        public Stream MyBeforePhotoStream
        {
            get => mybeforephoto_stream;
            set => SetProperty(ref mybeforephoto_stream, value);
        }

        Stream myafterphoto_stream;
        public Stream MyAfterPhotoStream
        {
            get => myafterphoto_stream;
            set => SetProperty(ref myafterphoto_stream, value);
        }

        /// <summary>
        /// -1 means no date has been chosen; OnPropertyChanged runs the filter only for other
        /// values.
        /// </summary>
        private int _selectedindexdate = -1;
        public int SelectedIndexDate
        {
            get => _selectedindexdate;
            set => SetProperty(ref _selectedindexdate, value);
        }

        /// <summary>
        /// Used to build DateFilesSelected; it is not assigned anywhere in this class.
        /// </summary>
        DateTime datetreatment = new DateTime();
        private IPictureService _pictureService;
        private readonly IAppNavigationService _appNavigationService;
        private readonly IAppLoggerService _appLoggerService;
        private readonly ILocalStorageService _localStorageService;

        public ZalteRio.Interfaces.IMyRewards _myRewards { get; set; }
        public ActivityHeadersResponse ActivitySummary;
        

        /// <summary>
        /// Declare Commands you need (Tip: do not misspell DelegateCommands)
        /// </summary>
        public DelegateCommand GoCreateYourBeforeAftterCommand { get; set; }
        public DelegateCommand AddMoreAfterImagesCommand { get; set; }
        public DelegateCommand LoadAfterImagesCommand { get; set; }
        public DelegateCommand GoToMainPageGalleryCommand { get; set; }
        
        /// <summary>
        /// Taken from Xamarin.Forms DependencyService rather than the constructor, and used for all
        /// reading, saving and deleting of pictures.
        /// </summary>
        private readonly IFileService _fileServiceDependency;

        public SelectTreatmentDateViewModel(INavigationService navigationService, 
                                            IPageDialogService pageDialogService,
                                            ZalteRio.Interfaces.IMyRewards myRewards, 
                                            IEventAggregator eventAggregators, 
                                            IPictureService pictureService,
                                            IAppNavigationService appNavigationService,
                                            ILocalStorageService localStorageService,
                                            IAppLoggerService appLoggerService) : base(navigationService, pageDialogService, eventAggregators)
        {

            /// <summary>
            /// Initialise your commands please
            /// </summary>
             
            GoCreateYourBeforeAftterCommand = new DelegateCommand(async () => await RunSafe(CreateBeforeAndAfterMerge()));
            // Fire-and-forget wrapper: the DelegateCommand body awaits inside an async lambda, so
            // the caller does not wait for the copies to finish.
            AddMoreAfterImagesCommand = new DelegateCommand(async () => await AddMoreAfterImagesTask());
            LoadAfterImagesCommand = new DelegateCommand(LoadAfterImagesMethod);
            // The command can run only while the base class flag ViewModelBaseAllowTap is true;
            // ObservesCanExecute re-evaluates it when that property changes.
            GoToMainPageGalleryCommand = new DelegateCommand(async () => await RunSafe(GoToRootMainPageGalleryTaskNavigation()))
                                         .ObservesCanExecute(() => ViewModelBaseAllowTap);
            TreatmentDates = new ObservableCollection<string>();
            TreatmentData = new ObservableCollection<TreatmentProductName>();
            Headers = new ObservableCollection<TalroNor.Models.Header>();
            this._appNavigationService = appNavigationService;
            _myRewards = myRewards;
            _pictureService = pictureService;
            _appLoggerService = appLoggerService;
            _localStorageService = localStorageService;
            _fileServiceDependency = DependencyService.Get<IFileService>();
        }

        /// <summary>
        /// async void so it can serve as the command handler and be called from OnNavigatedTo
        /// without awaiting; RunSafe handles the task.
        /// </summary>
        private async void LoadAfterImagesMethod()
        {
           
            await RunSafe(LoadAfterImagesTask());
        }

        /// <summary>
        /// Not awaited by its callers, so code after a call to it runs while navigation is still
        /// pending.
        /// </summary>
        private async void GoToRootMainPageGalleryTask()
        {
            await RunSafe(GoToRootMainPageGalleryTaskNavigation());
        }

        /// <summary>
        /// The leading slash makes an absolute navigation, which replaces the whole navigation
        /// stack with the menu and tab pages and selects the gallery tab.
        /// </summary>
        private async Task GoToRootMainPageGalleryTaskNavigation()
        {
             // Waits 100 ms before navigating.
             await Task.Delay(100);
             await NavigationService.NavigateAsync("/HamburguerMenu/TabNavigator?selectedTab=GalleryPage");
        }


        /// <summary>
        /// Rebuilds Imagenes and Photos from the "TemporalAfter" folder, first copying matching
        /// crops into it unless the page is coming back from the create page.
        /// </summary>
        private async Task LoadAfterImagesTask()
        {
            try
            {
                string paxid = await GetPaxId();
                this.Imagenes.Clear();
                // Every file in the "Crops" folder is a candidate. When NAVIGATION_STATUS equals
                // "BackFromCreateYourBefore", the copy step below is skipped and the existing
                // TemporalAfter contents are reloaded as they are.
                List<string> cropscollection = _fileServiceDependency.LoadAllPictures(paxid, "Crops");

                //After navigations from Create Before and After Pictures, It is necessary load again images to can take decission. 
                if (await TalroNorSQLite.SelectFrom.GetKey("NAVIGATION_STATUS") != "BackFromCreateYourBefore")
                {
                    /* Here charge After images by crop filename to the current STACK */
                    Stack deniedNumbers = new Stack();
                    // For each date entry, crop paths that contain the date as a MM_dd_yyyy token
                    // are copied; deniedNumbers keeps crop indexes already copied so two entries
                    // with the same day copy a crop once.
                    for (int i = 0; i < DatesFiles.Count; i++)
                    {
                        // A failed parse leaves dt at DateTime.MinValue, which gives the token
                        // "01_01_1" and matches no usual crop name.
                        DateTime.TryParseExact(DatesFiles[i].Split(' ')[0], "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt);
                        // Month and day are padded to two digits so the token matches file names:
                        // month 3 and day 7 give "03_07_" followed by the year.
                        string fm = dt.Month >= 10 ? dt.Month.ToString() : $"0{dt.Month}";
                        string fdy = dt.Day >= 10 ? dt.Day.ToString() : $"0{dt.Day}";
                        string newDate = $"{fm}_{fdy}_{dt.Year}";
                        string filenameselected = String.Empty;

                        for (int cc = 0; cc < cropscollection.Count; cc++)
                        {
                            if (cropscollection[cc].Contains(newDate) && !deniedNumbers.Contains(cc))
                            {
                                // Every crop matching the same date is saved under the same name,
                                // the date token plus ".jpg".
                                filenameselected = newDate + ".jpg";
                                Stream temporal_image_stream = _fileServiceDependency.GetStreamFromPath(cropscollection[cc].ToString());
                                _fileServiceDependency.SavePictureTemporal(filenameselected, temporal_image_stream, paxid, "TemporalAfter");
                                await Task.Delay(500);
                                deniedNumbers.Push(cc);
                            }
                        }
                        // Each date entry waits 500 ms, with another 500 ms for each copied crop,
                        // so loading grows with the size of both lists.
                        await Task.Delay(500);
                    }
                }

                // Imagenes is cleared again here, which drops anything added while the copy loop
                // ran.
                List<string> after_images = _fileServiceDependency.LoadAllPictures(paxid, "TemporalAfter");
                Imagenes.Clear();
                await Task.Delay(500);

                for (int after_images_coll = 0; after_images_coll < after_images.Count; after_images_coll++)
                {
                    Imagenes.Add(new MediaFile { ImageUrl = after_images[after_images_coll].ToString() });
                    // The width follows the image count at 133 per image: four images give 532.
                    WidthCollectionAfter = 133 * Imagenes.Count;
                    await Task.Delay(500);
                }
                // Photos becomes the same list the after images came from, and the date filters
                // index into it.
                Photos = after_images;
                /* END Load After images */
            }
            catch (Exception tl)
            {
                // Errors are written to the console and the logger only; Imagenes and Photos keep
                // whatever state they reached.
                Console.WriteLine(tl);
                _appLoggerService.AddError(tl);
            }
        }

        /// <summary>
        /// Runs only when a treatment date is set and at least one after image is listed. It then
        /// copies the filtered images, checks that both the "Before" and "AfterNewAdded" folders
        /// hold pictures, and navigates with the selected date, the matching header link and the
        /// date list.
        /// </summary>
        private async Task CreateBeforeAndAfterMerge()
        {
            try
            {
                if (SelectedDateTreatment != null && Imagenes.Count > 0)
                {
                    // The id is stored in IdPaxSelected because CreateBefereAndAfterMerge reads it
                    // from there, so it must be set before that call.
                    IdPaxSelected = await GetPaxId();
                    await CreateBefereAndAfterMerge();

                    // These loads run after the copies so that the count check below sees the
                    // newly saved "AfterNewAdded" files.
                    List<string> before = _fileServiceDependency.LoadAllPictures(IdPaxSelected, "Before");
                    await Task.Delay(500);
                    List<string> after = _fileServiceDependency.LoadAllPictures(IdPaxSelected, "AfterNewAdded");
                    await Task.Delay(500);

                    if (before.Count > 0 && after.Count > 0)
                    {
                        NavigationParameters navigationParameters = new NavigationParameters();
                        // Header dates and SelectedDateTreatment share the MM/dd/yyyy form built
                        // in FillDatePickerTreatmentDates, so plain string equality finds the
                        // header; the first match supplies the link.
                        List<TalroNor.Models.Header> HeadersList = Headers.Where(item => item.Date.Equals(SelectedDateTreatment)).ToList();
                        navigationParameters.Add("MyTreatmentDate", SelectedDateTreatment);
                        navigationParameters.Add("MyLinkSelected", HeadersList[0].DetailsLink);
                        navigationParameters.Add("DateFilesSelected", DateFilesSelected);
                        // The same DatesFiles list instance is passed on, including any dates
                        // appended by AddMoreAfterImagesTask.
                        navigationParameters.Add("MyAfterListDates", DatesFiles);
                        await NavigationService.NavigateAsync("CreateYourBeforeAndAfterPhotosContent", navigationParameters);
                    }
                    else
                    {
                        // Navigation to the gallery is started without awaiting, so Photos is
                        // cleared right away while the 100 ms delay before navigating is still
                        // running.
                        GoToRootMainPageGalleryTask();
                        Photos.Clear();
                    }
                }
                else
                {
                    // The two checks are separate, so with no index chosen and no images both
                    // alerts are shown one after the other.
                    if (SelectedIndexDate == -1)
                    {
                        await PageDialogService.DisplayAlertAsync("Treatment date not selected", "You have to select one treatment date!", "OK");
                    }

                    if (Imagenes.Count == 0)
                    {
                        await PageDialogService.DisplayAlertAsync("No Photos", "You can not use any selected photo to this treatment. Please, select other treatment or go back to choose other images.", "OK");
                    }
                }
            }
            catch(Exception e)
            {
                // Any failure in the copy or navigation steps is reported, shown to the user and
                // followed by a return to the gallery.
                AnalyticsSender.SendException(e);
                _appLoggerService.AddError(e);
                await PageDialogService.DisplayAlertAsync("Photo not Saved!", "Your new After photo was not saved correctly. Try it again, please.", "OK");
                GoToRootMainPageGalleryTask();
            }
        }

        /// <summary>
        /// Repeats the date filter to rebuild Imagenes, then saves each chosen image into three
        /// folders for the selected paxid: "After", "AfterNewAdded" and "After" followed by the
        /// treatment date digits.
        /// </summary>
        private async Task CreateBefereAndAfterMerge()
        {
            try
            {
                /* First time delete newAdded Photos before start selection */
                 _fileServiceDependency.DeleteTemporalFiles(IdPaxSelected, "AfterNewAdded");
                
                // "AfterNewAdded" was emptied just above, so the count check in
                // CreateBeforeAndAfterMerge only sees images saved in this run.
                this.Imagenes.Clear();
                Stack deniedNumbers = new Stack();

                // SelectedDateTreatment is parsed again on each pass; if it fails to parse, td is
                // DateTime.MinValue and every parsed date passes the later-than test.
                for (int i = 0; i < DatesFiles.Count; i++)
                {
                    DateTime.TryParseExact(DatesFiles[i].Split(' ')[0], "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt);
                    DateTime.TryParseExact(SelectedDateTreatment, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime td);

                    // Only dates strictly later than the treatment count, so crops from the
                    // treatment day itself are left out.
                    if (DateTime.Compare(dt, td) > 0)
                    {
                        string fm = dt.Month >= 10 ? dt.Month.ToString() : $"0{dt.Month}";
                        string fdy = dt.Day >= 10 ? dt.Day.ToString() : $"0{dt.Day}";
                        string newDate = $"{fm}_{fdy}_{dt.Year}";

                        for (int pa = 0; pa < Photos.Count; pa++)
                        {
                            if (Photos[pa].Contains(newDate) && !deniedNumbers.Contains(pa))
                            {
                                // The value is the unpadded month, day, year, hour, minute and
                                // second of datetreatment joined with no separators.
                                DateFilesSelected = $"{datetreatment.Month}{datetreatment.Day}{datetreatment.Year}{datetreatment.Hour}{datetreatment.Minute}{datetreatment.Second}";
                                Imagenes.Add(new MediaFile { ImageUrl = Photos[pa].ToString() });
                                WidthCollectionAfter = 133 * Imagenes.Count;
                                deniedNumbers.Push(pa);
                            }
                        }
                    }
                    await Task.Delay(500);
                }
            }
            catch (Exception e)
            {
                // A failure here leaves Imagenes partly filled, and the save loop below still runs
                // on what was added.
                PrintExceptions(e);
                _appLoggerService.AddError(e);
            }
            /*Create the images to load into before and after database table images.*/
            if (Imagenes.Count > 0)
            {
                // Each image is saved three times, each save opening its own stream from the path
                // and in its own try block, so a failure in one save does not stop the other two
                // or the next image.
                for (int pi = 0; pi < Imagenes.Count; pi++)
                {
                    // The file name keeps the source name and adds a suffix: a path ending in
                    // "03_07_2023.jpg" is saved as "03_07_2023_After.jpg".
                    string prefix = (Path.GetFileNameWithoutExtension(Imagenes[pi].ImageUrl) + "_");
                    string filename = prefix + "After.jpg";
                    /* Save After Images as Before cropper */
                    try
                    {
                        MyAfterPhotoStream = _fileServiceDependency.GetStreamFromPath(Imagenes[pi].ImageUrl.ToString());
                        _fileServiceDependency.SavePicture(filename, "NO DATE", MyAfterPhotoStream, IdPaxSelected, "After");
                        await Task.Delay(500);
                    }
                    catch (Exception e)
                    {
                        PrintExceptions(e);
                        _appLoggerService.AddError(e);
                    }
                    /* Add after images to new added After Folder to be included to the merged before and after files. */
                    try
                    {
                        MyAfterPhotoStream = _fileServiceDependency.GetStreamFromPath(Imagenes[pi].ImageUrl.ToString());
                        _fileServiceDependency.SavePicture(filename, "NO DATE", MyAfterPhotoStream, IdPaxSelected, "AfterNewAdded");
                        await Task.Delay(500);
                    }
                    catch (Exception e)
                    {
                        PrintExceptions(e);
                        _appLoggerService.AddError(e);
                    }
                    try
                    {

                        MyAfterPhotoStream = _fileServiceDependency.GetStreamFromPath(Imagenes[pi].ImageUrl.ToString());
                        DateTime.TryParseExact(SelectedDateTreatment, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime td);
                        await Task.Delay(500);
                        // Built from the parsed treatment date at midnight with unpadded parts:
                        // month 3, day 5 of year 2023 give "352023000", so the folder is
                        // "After352023000".
                        string newfolderdate = $"{td.Month}{td.Day}{td.Year}{td.Hour}{td.Minute}{td.Second}";
                        _fileServiceDependency.SavePicture(filename, "NO DATE", MyAfterPhotoStream, IdPaxSelected, "After" + newfolderdate);
                        await Task.Delay(500);
                    }
                    catch (Exception e)
                    {
                        PrintExceptions(e);
                        _appLoggerService.AddError(e);
                    }
                }
            }
        }

        /// <summary>
        /// Requests activity headers from a year before now up to now and keeps only TREATMENT
        /// items, filling Headers and TreatmentDates with matching date strings.
        /// </summary>
        private async Task FillDatePickerTreatmentDates()
        {
            try
            {
                // Falls back to "1" when no paxid is returned; the other methods pass the result
                // of GetPaxId on without a fallback.
                string paxId = await GetPaxId() ?? "1";
                string daybeginselected, dayendselected;
                // Both range ends use the "yyyy-MM-dd" form when sent to ActivityHeaders.
                DateTime _begindate = DateTime.Now;
                _begindate = _begindate.AddYears(-1);
                daybeginselected = _begindate.ToString("yyyy-MM-dd");
                _begindate = DateTime.Now;
                dayendselected = _begindate.ToString("yyyy-MM-dd");

                ActivitySummary = await _myRewards.ActivityHeaders(paxId, daybeginselected, dayendselected);
                // Both collections are cleared only after the request returns, so a failed request
                // leaves the previous dates in place.
                Headers.Clear();
                TreatmentDates.Clear();

                foreach (var item in ActivitySummary.Items)
                {
                    // Expects item.Date to begin with yyyy-MM-dd: "2023-03-05" gives year "2023",
                    // then "03-05" becomes "03/05", and the result is "03/05/2023", the MM/dd/yyyy
                    // form that the filters parse.
                    string year = item.Date.Substring(0, 4);
                    string day = item.Date.Substring(5, 5).Replace("-", "/");
                    string date = $"{day}/{year}";

                    /* Showing all headers get from Rewards API */
                    if (item.Type.Equals("TREATMENT"))
                    {
                        // The details link is the href of the item's first link.
                        Headers.Add(new Models.Header
                        {
                            Date = date,
                            DetailsLink = item.Links[0].href,
                            Selected = false,
                            CategoryName = item.Type
                        });

                        TreatmentDates.Add(date);
                    }
                }
                // Selects the first treatment date by default without changing SelectedIndexDate,
                // so no filtering starts here. With no treatment items the index is out of range,
                // and the exception is caught and logged.
                SelectedDateTreatment = TreatmentDates[0];
            }
            catch (Exception e)
            {
                PrintExceptions(e);
                _appLoggerService.AddError(e);
            }
        }

        /// <summary>
        /// Every property change passes through here; only a change of SelectedIndexDate to an
        /// actual index starts the filter.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == "SelectedIndexDate" && SelectedIndexDate != -1)
            {
                // Started without awaiting, so several quick selection changes can run filters at
                // the same time, each clearing and refilling Imagenes.
                FilterImagesLoaded();
            }
        }

        private async void FilterImagesLoaded()
        {
            await FilterImagesLoadedTask();
        }

        /// <summary>
        /// Rebuilds Imagenes from Photos, keeping paths whose MM_dd_yyyy token belongs to a
        /// DatesFiles entry later than SelectedDateTreatment, then warns when nothing matched.
        /// </summary>
        private async Task FilterImagesLoadedTask()
        {
            try
            {
                this.Imagenes.Clear();

                // Holds the Photos indexes already added, so a photo matched by two entries with
                // the same day appears once; Stack.Contains searches linearly.
                Stack deniedNumbers = new Stack();

                for (int i = 0; i < DatesFiles.Count; i++)
                {
                    /* AFTERS PART */
                    DateTime.TryParseExact(DatesFiles[i].Split(' ')[0], "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt);
                    DateTime.TryParseExact(SelectedDateTreatment, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime td);
                    if (DateTime.Compare(dt, td) > 0)
                    {
                        // Pads month and day to two digits, giving the same tokens as the other
                        // loaders.
                        string fm = dt.Month < 10 ? $"0{dt.Month}" : dt.Month.ToString();
                        string fdy = dt.Day < 10 ? $"0{dt.Day}" : dt.Day.ToString();
                        string newDate = $"{fm}_{fdy}_{dt.Year}";

                        for (int pa = 0; pa < Photos.Count; pa++)
                        {
                            if (Photos[pa].Contains(newDate) && !deniedNumbers.Contains(pa))
                            {
                                DateFilesSelected = $"{datetreatment.Month}{datetreatment.Day}{datetreatment.Year}{datetreatment.Hour}{datetreatment.Minute}{datetreatment.Second}";
                                Imagenes.Add(new MediaFile { ImageUrl = Photos[pa].ToString() });
                                WidthCollectionAfter = 133 * Imagenes.Count;
                                deniedNumbers.Push(pa);
                            }
                        }
                    }
                    // Waits 500 ms for every date entry, whether or not it matched.
                    await Task.Delay(500);
                }
            }
            catch (Exception e)
            {
                PrintExceptions(e);
                _appLoggerService.AddError(e);
            }

            // The alert also shows when an exception above stopped the loop before any image was
            // added.
            if (Imagenes.Count == 0)
            {
                await PageDialogService.DisplayAlertAsync("No Photos", "You can not use any selected photo to this treatment. Please, select other treatment or go back to choose other images.", "OK");
            }
        }

        /// <summary>
        /// Copies each image in ImageCroppedsList into "TemporalAfter" and "Crops", appends its
        /// date to the date list, clears the cropper tool folders and reloads the after images.
        /// </summary>
        public async Task AddMoreAfterImagesTask()
        {
            try
            {
                await Task.Delay(0);
                string paxid = await GetPaxId();
                string imageCroppedFileCreationDate = string.Empty;
                string oldPictureDate = string.Empty;

                /* To be storaged on to the Add More Process */
                _fileServiceDependency.DeleteTemporalFiles(paxid, "Crops");
                // Delete followed by Add replaces any stored "IMAGES_CLASIFICATION" value with
                // "Add_More".
                await _localStorageService.Delete<StoredValueDTO, string>("IMAGES_CLASIFICATION");
                await _localStorageService.Add<StoredValueDTO>(new StoredValueDTO
                {
                    Key = "IMAGES_CLASIFICATION",
                    Value = "Add_More"
                });

                // Nothing in this class adds to ImageCroppedsList, so it is filled from outside;
                // when empty, only the cleanup and reload run.
                foreach (ImageCropped imageCroppedItem in ImageCroppedsList)
                {
                    // Two streams are opened from the same path, one for each save below.
                    Stream temporal_stream = _fileServiceDependency.GetStreamFromPath(imageCroppedItem.ImagePath);
                    Stream cropPhotoStream = _fileServiceDependency.GetStreamFromPath(imageCroppedItem.ImagePath);
                    string prefix = Path.GetFileNameWithoutExtension(imageCroppedItem.ImagePath) + "_";
                    // If OriginalPictureDate fails to parse, itDate is DateTime.MinValue and that
                    // value is what gets formatted and stored.
                    DateTime.TryParse(imageCroppedItem.OriginalPictureDate, out DateTime itDate);
                    imageCroppedFileCreationDate = itDate.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    // The temporal name uses the MM_dd_yyyy token that LoadAfterImagesTask and the
                    // filters search for in paths.
                    string temporal_name = $"{itDate:MM_dd_yyyy}_after.jpg";
                    _fileServiceDependency.SavePictureTemporal(temporal_name, temporal_stream, paxid, "TemporalAfter");
                    await Task.Delay(500);
                    _fileServiceDependency.SavePicture(prefix + "current.jpg", "NO DATE", cropPhotoStream, paxid, "Crops");
                    await Task.Delay(500);
                    // Adds to the backing field, so no change notification is raised; because
                    // DatesFiles and OriginalDatesFiles share this list, both gain the entry and
                    // the reload below sees it.
                    datesfiles.Add(imageCroppedFileCreationDate);
                }
                _fileServiceDependency.CleanImageCropperToolImageFolders();
                // Reloads the after images so the new temporal files show up in Imagenes and
                // Photos.
                await RunSafe(LoadAfterImagesTask());
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                _appLoggerService.AddError(e);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // When a modal page closes and returns here, the lists and loaded images are left as
            // they are.
            if (parameters.TryGetValue<bool>("modalClosing", out bool modal) && modal)
            {
                return;
            }

            try
            {
                // Both properties get the same list object from the navigation parameters; if the
                // value is not a List of string, the cast throws and the error is logged.
                this.DatesFiles = (List<string>)parameters["MyAfterListDates"];
                this.OriginalDatesFiles = (List<string>)parameters["MyAfterListDates"];
                /* Charge Images method*/
                LoadAfterImagesMethod();
            }
            catch (Exception e)
            {
                PrintExceptions(e);
                _appLoggerService.AddError(e);
            }
        }

        /// <summary>
        /// Fills the treatment date picker through RunSafe, which handles any failure.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            await RunSafe(FillDatePickerTreatmentDates());
        }
    }
}
