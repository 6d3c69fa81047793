/*
 * Steps through a set of stored photos one at a time so each can be cropped. Each crop is saved
 * into the "Crops" folder for the current pax id. LoadCurrentData must run first: it reads the
 * classification ("Before", "After" or "Add_More") from SQLite, loads that stage's photos and
 * shows the first. Each SavedCrop then resizes and saves the shown photo and advances to the next
 * one. After the last photo it navigates to a page chosen by the classification. OnNavigatedTo
 * supplies the date list that names the "After" and "Add_More" crops and is passed on to the next
 * page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using ImageCropper = Stormlion.ImageCropper.ImageCropper;

namespace TalroNor.ViewModels
{
    public class PhotoCroppingViewModel : ViewModelBase
    {
        private string _imagesClasification;
        private string _buttonTextEditNext;

        /// <summary>
        /// Date strings received as the MyAfterListDates navigation parameter; SavedCrop matches
        /// them against photo paths to name the saved crops.
        /// </summary>
        private List<string> DatesPhotos { get; set; }
        
        
        public string ImagesClasification
        {
            get => _imagesClasification;
            set => SetProperty(ref _imagesClasification, value);
        }
      
        public string ButtonTextEditNext
        {
            get => _buttonTextEditNext;
            set => SetProperty(ref _buttonTextEditNext, value);
        }
        
        public DelegateCommand SavedCropCommand { get; private set; }
        public DelegateCommand CancelCropCommand { get; private set; }
        public DelegateCommand LoadCurrentDataCommand { get; private set; }
        
        private string _myCurrentPhoto;

        public string MyCurrentPhoto
        {
            get => _myCurrentPhoto;
            set => SetProperty(ref _myCurrentPhoto, value);
        }
        
        private Stream _myCurrentPhotoStream;

        public Stream MyCurrentPhotoStream
        {
            get => _myCurrentPhotoStream;
            set => SetProperty(ref _myCurrentPhotoStream, value);
        }
        
        private string _myNewCurrentPhoto;

        public string MyNewCurrentPhoto
        {
            get => _myNewCurrentPhoto;
            set => SetProperty(ref _myNewCurrentPhoto, value);
        }

        /// <summary>
        /// Photos still waiting to be shown, in load order; the shown one has already been removed,
        /// so Count is the number left after it.
        /// </summary>
        List<string> imagesList = new List<string>();
        /// <summary>
        /// The raw list returned by LoadAllPictures, copied into imagesList.
        /// </summary>
        List<string> _imagesStack  = new List<string>();
       
        private readonly IAppNavigationService _appNavigationService;

        public PhotoCroppingViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator, IPictureService pictureService,IGalleryService galleryService, IAppNavigationService appNavigationService) : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNavigationService = appNavigationService;
            // The save and cancel commands can run only while ViewModelBaseAllowTap is true; the
            // load command has no such check and handles its own errors.
            SavedCropCommand = new DelegateCommand(async () => await RunSafe(SavedCrop())).ObservesCanExecute(() => ViewModelBaseAllowTap);
            LoadCurrentDataCommand = new DelegateCommand(async () => await LoadCurrentData());
            CancelCropCommand = new DelegateCommand(async () => await RunSafe(CancelCropTask())).ObservesCanExecute(() => ViewModelBaseAllowTap);
        }

        private async Task CancelCropTask()
        {
            // The leading slash makes this an absolute Prism navigation, which replaces the page
            // stack with the menu and opens its Gallery tab.
            await _appNavigationService.NavigateTo(NavigationService, "/HamburguerMenu/TabNavigator?selectedTab=Gallery", true);
        }

        private async Task LoadCurrentData()
        {
            try
            {
                // A value other than the three known classifications leaves _imagesStack empty, so
                // the later imagesList[0] throws and the catch reports it.
                var clasification = await TalroNorSQLite.SelectFrom.GetKey("IMAGES_CLASIFICATION");
                ImagesClasification = clasification;
                IFileService dependencyService = DependencyService.Get<IFileService>();
                var paxid = await GetPaxId();
                // Clears crops left over from an earlier session before any new ones are saved.
                dependencyService.DeleteTemporalFiles(paxid, "Crops");
                
                if (ImagesClasification.Equals("Before"))
                {
                    IFileService dependencyService4 = DependencyService.Get<IFileService>();
                    var paxid4 = await GetPaxId();
                    dependencyService4.DeleteTemporalFiles(paxid4, "Crops");
                    IFileService dependencyService2 = DependencyService.Get<IFileService>();
                    var paxid2 = await GetPaxId();
                    _imagesStack = dependencyService2.LoadAllPictures(paxid2, "TemporalBefore");
                }

                if (ImagesClasification.Equals("After"))
                {
                    IFileService dependencyService4 = DependencyService.Get<IFileService>();
                    var paxid4 = await GetPaxId();
                    // The "After" flow also clears the TemporalBefore folder before loading the
                    // TemporalAfterNew pictures.
                    dependencyService4.DeleteTemporalFiles(paxid4, "TemporalBefore");
                    IFileService dependencyService2 = DependencyService.Get<IFileService>();
                    var paxid2 = await GetPaxId();
                    _imagesStack = dependencyService2.LoadAllPictures(paxid2, "TemporalAfterNew");
                }
                if (ImagesClasification.Equals("Add_More"))
                {
                    IFileService dependencyService4 = DependencyService.Get<IFileService>();
                    var paxid4 = await GetPaxId();
                    dependencyService4.DeleteTemporalFiles(paxid4, "Crops");
                    IFileService dependencyService2 = DependencyService.Get<IFileService>();
                    var paxid2 = await GetPaxId();
                    _imagesStack = dependencyService2.LoadAllPictures(paxid2, "TemporalAfterNew");
                }
                
                // For example, loading A, B and C shows A and leaves imagesList as [B, C]; every
                // SavedCrop then moves one step along.
                for (int i = 0; i < _imagesStack.Count; i++)
                {
                    imagesList.Add(_imagesStack[i].ToString());
                }
                // An empty load makes this line throw, so nothing is shown and the exception goes
                // to AnalyticsSender.
                MyCurrentPhoto = imagesList[0];
                imagesList.RemoveAt(0);
            }
            catch (Exception e)
            {
                AnalyticsSender.SendException(e);
            }

        }
        
        /// <summary>
        /// Two paths: while photos are pending, it saves the shown one and shows the next; when
        /// none are pending, it saves the last one and leaves the page. With three photos, the
        /// first two calls advance, and the third saves C and navigates.
        /// </summary>
        private async Task SavedCrop()
        {
            if (imagesList.Count > 0)
            {
                // Reads MyCurrentPhotoStream from its current position to its end; a stream
                // already at its end yields an empty array.
                var imageByte = GetByteArrayFromStream(MyCurrentPhotoStream);
                var image = DependencyService.Get<IFileService>().ResizeImage(imageByte, 1000, 1000);
                var memoryStream = new MemoryStream(image);
                // The resized copy replaces the bound stream, so SetProperty notifies bindings
                // before saving.
                MyCurrentPhotoStream = memoryStream;
                // Crops in the "Before" flow keep this default name.
                string photoName = "current.jpg";
                if (!ImagesClasification.Equals("Before"))
                {
                    // Dates are parsed with the current culture and formatted without zero
                    // padding. For example, 2021-03-07 becomes "3_7_2021.jpg". Matching is by
                    // substring, and when several dates match, the longest one names the file,
                    // with the last one in DatesPhotos winning among equal lengths.
                    for (int i = 0; i < DatesPhotos.Count; i++)
                    {
                        // An entry that cannot be parsed throws out of SavedCrop before
                        // SavePicture, so this photo is not saved.
                        var currentDate = Convert.ToDateTime(DatesPhotos[i]);
                        string datestring = string.Format("{0}/{1}/{2}", currentDate.Month,currentDate.Day,currentDate.Year);
                        datestring = datestring.Replace("/", "_");
                        if (MyCurrentPhoto.Contains(datestring) && (datestring + ".jpg").Length >= photoName.Length)
                        {
                            photoName = datestring + ".jpg";
                        }
                    }
                }
                
                
                DependencyService.Get<IFileService>().SavePicture(photoName, "NO DATE", MyCurrentPhotoStream, await GetPaxId(), "Crops");
                // Advances to the next pending photo only after the save above has completed.
                MyCurrentPhoto = imagesList[0];
                imagesList.RemoveAt(0);
            }
            else
            {
                
                // The last photo goes through the same resize and naming steps as the branch
                // above; only what follows the save differs.
                var imageByte = GetByteArrayFromStream(MyCurrentPhotoStream);
                var image = DependencyService.Get<IFileService>().ResizeImage(imageByte, 1000, 1000);

                var memoryStream = new MemoryStream(image);
                MyCurrentPhotoStream = memoryStream;
                string photoName = "current.jpg";
                if (!ImagesClasification.Equals("Before"))
                {
                    for (int i = 0; i < DatesPhotos.Count; i++)
                    {
                        var currentDate = Convert.ToDateTime(DatesPhotos[i]);
                        string datestring = string.Format("{0}/{1}/{2}", currentDate.Month,currentDate.Day,currentDate.Year);
                        datestring = datestring.Replace("/", "_");
                        if (MyCurrentPhoto.Contains(datestring) && (datestring + ".jpg").Length >= photoName.Length)
                        {
                            photoName = datestring + ".jpg";
                        }
                    }
                }
                
                
                DependencyService.Get<IFileService>().SavePicture(photoName, "NO DATE", MyCurrentPhotoStream, await GetPaxId(), "Crops");
                // Once every crop is saved, the classification picks the next page.
                if (ImagesClasification.Equals("Before"))
                {
                   await _appNavigationService.NavigateTo(NavigationService, "AddBeforePhotosContent", true);
                }

                if (ImagesClasification.Equals("After"))
                {
                    // The same date list received in OnNavigatedTo is passed on so
                    // SelectTreatmentDate gets the dates for these photos.
                    var navigationParams = new Dictionary<string, object> {{"MyAfterListDates",DatesPhotos}};
                    await _appNavigationService.NavigateTo(NavigationService, "SelectTreatmentDate", navigationParams, true); 
                }

                if (ImagesClasification.Equals("Add_More"))
                {
                    // Deleting before saving leaves exactly one NAVIGATION_STATUS entry, set to
                    // "Add_More".
                    await TalroNorSQLite.DeleteFrom.DeleteKey("NAVIGATION_STATUS");
                    await TalroNorSQLite.Insert.SaveKey("NAVIGATION_STATUS", "Add_More");
                    var navigationParams = new Dictionary<string, object> {{"MyAfterListDates",DatesPhotos}};
                    await _appNavigationService.NavigateTo(NavigationService, "SelectTreatmentDate", navigationParams, true);
                }
            }

        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            var modalClosing = false;
            // Returning from a modal reuses the dates already held and does not read them again.
            if (parameters.TryGetValue("modalClosing", out modalClosing) && modalClosing == true)
                return;
            try
            {
                // If the cast fails, PrintExceptions reports the exception and DatesPhotos keeps
                // its previous value.
                DatesPhotos = (List<string>)parameters["MyAfterListDates"];
            }
            catch (Exception e)
            {
                PrintExceptions(e);
            }
        }

        public static byte[] GetByteArrayFromStream(Stream sourceStream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The source stream is neither rewound nor disposed here; the caller still owns
                // it.
                sourceStream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
