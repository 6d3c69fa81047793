/*
 * Turns camera shots and gallery picks into picture files in temporary folders keyed by a paxId
 * string and a folder name such as TemporalBefore or TemporalAfterNew, and later joins a before
 * and an after picture side by side. GetImage is the entry point: it asks the camera or
 * camera-roll service for pictures, shows alerts when a permission or camera check fails, and
 * hands the result to LoadImagen for camera shots or to the Android or iOS gallery loader. Those
 * loaders reorient each picture, and on iOS also downscale it, through a platform IFileService
 * fetched from DependencyService. They leave the last result in BeforeStream or AfterStream and
 * capture dates in DatesPhotos. The three Load methods clear Paths and DatesPhotos first, so those
 * lists describe only the most recent load. PickMoreAfterImages and CaptureMoreAfterImages extend
 * the after set later, and MergePictures and DeletePicture work on finished files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.CORE.Enums;
using TalroNor.Interfaces;
using TalroNor.Models;
using Plugin.Media.Abstractions;
using Prism.Services;
using SkiaSharp;
using Xamarin.Forms;

namespace TalroNor.Services
{
    /// <summary>
    /// State is shared across calls: the two lists and the two streams belong to the instance, so
    /// each load overwrites what the previous one left.
    /// </summary>
    public class PictureService : IPictureService
    {
        /// <summary>
        /// The camera and camera-roll services supply raw pictures, and the dialog service shows
        /// permission alerts. The IFileService that does all file work is not injected; each use
        /// fetches it from DependencyService.
        /// </summary>
        private readonly ICameraService _cameraService;
        private readonly ICameraRollService _cameraRollService;
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// Created empty on first read. Assigning null makes the next read create a fresh empty
        /// list, so readers never get null.
        /// </summary>
        private List<string> _paths;
        public List<string> Paths
        {
            get
            {
                if (_paths == null)
                    _paths = new List<string>();
                return _paths;
            }
            set => _paths = value;
        }

        /// <summary>
        /// Capture dates as strings from DateTime.ToString in the current culture. The After
        /// branches and the two More methods fill it, one entry per picture.
        /// </summary>
        private List<string> _datesphotos;
        public List<string> DatesPhotos
        {
            get
            {
                if (_datesphotos == null)
                    _datesphotos = new List<string>();
                return _datesphotos;
            }
            set => _datesphotos = value;
        }

        /// <summary>
        /// Reading it before any load gives a new empty MemoryStream, never null. Each Before flow
        /// reassigns it several times and leaves the last picture processed here.
        /// </summary>
        private Stream _beforeStream;
        public Stream BeforeStream
        {
            get
            {
                if (_beforeStream == null)
                    _beforeStream = new MemoryStream();
                return _beforeStream;
            }
            set => _beforeStream = value;
        }

        /// <summary>
        /// Same lazy empty-stream default as BeforeStream. The after-picture flows leave their last
        /// processed picture here.
        /// </summary>
        private Stream _afterStream;
        public Stream AfterStream
        {
            get
            {
                if (_afterStream == null)
                    _afterStream = new MemoryStream();
                return _afterStream;
            }
            set => _afterStream = value;
        }

        public PictureService(ICameraService cameraService, ICameraRollService cameraRollService, IPageDialogService pageDialogService)
        {
            _cameraService = cameraService;
            _cameraRollService = cameraRollService;
            _pageDialogService = pageDialogService;
        }

        /// <summary>
        /// Returns false when a permission or camera check fails, after showing the matching
        /// alerts, or when nothing came back. Otherwise it returns true. pictureType is passed on
        /// as its enum member name, and the loaders act only on "Before" and "After"; any other
        /// name loads nothing but still returns true.
        /// </summary>
        public async Task<bool> GetImage(MediaOrigin mediaOrigin, PictureType pictureType, string paxId)
        {
            try
            {
                switch (mediaOrigin)
                {
                    case MediaOrigin.Camera:
                        var (photoResult, isPermissionGranted, isCameraSupported) =
                            await _cameraService.UploadByCamera(Enum.GetName(typeof(PictureType), pictureType));
                        // Both flags are checked before the photo, so a failed check returns false
                        // even if a result object came back.
                        if (!isPermissionGranted || !isCameraSupported)
                        {
                            await ShowValidationWarnings(isPermissionGranted, isCameraSupported);
                            return false;
                        }

                        if (photoResult == null)
                            return false;

                        await LoadImagen(photoResult, Enum.GetName(typeof(PictureType), pictureType), paxId);
                        break;
                    case MediaOrigin.Gallery:
                        // The gallery service returns both a path list for Android and a
                        // media-file list for iOS. Only the list for the running platform is read.
                        var (returnPicturePath, returnPictureNotIEnumerable, isStroageGranted,
                            isGalleryPhotoGranted) = await _cameraRollService.UploadByGallery();
                        if (!isStroageGranted || !isGalleryPhotoGranted)
                        {
                            await ShowValidationWarningsGallery(isStroageGranted, isGalleryPhotoGranted);
                            return false;
                        }

                        // On a platform that is neither Android nor iOS, neither block runs and
                        // GetImage still returns true.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            if (returnPicturePath == null)
                                return false;
                            
                            await LoadImagenesAndroid(returnPicturePath, Enum.GetName(typeof(PictureType), pictureType),
                                paxId);
                        }

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            if (returnPictureNotIEnumerable == null)
                                return false;
                            await LoadImagenesiOS(returnPictureNotIEnumerable,
                                Enum.GetName(typeof(PictureType), pictureType), paxId);
                        }

                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions reach the caller, so a failure shows up as an exception rather than
                // as a false result.
                throw ex;
            }
        }

        /// <summary>
        /// Handles one camera photo, first read through the media plugin's rotated-for-storage
        /// stream. For Before, the photo ends as Before.jpg in a freshly emptied TemporalBefore.
        /// For After, both after folders are emptied, the photo is saved as Month_Day_Year.jpg in
        /// TemporalAfterNew, and DatesPhotos gets the creation time of each file then listed in
        /// that folder.
        /// </summary>
        public async Task LoadImagen(Plugin.Media.Abstractions.MediaFile file, string clasification, string paxidCamera)
        {
            Paths.Clear();
            DatesPhotos.Clear();
            if (clasification == "Before")
            {
                BeforeStream = file.GetStreamWithImageRotatedForExternalStorage();
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidCamera, "TemporalBefore");
                // On iOS the photo makes a round trip through TemporalBefore: it is saved, listed,
                // read back and passed through ChangeOrientation, and if several files are listed
                // BeforeStream ends as the last one. The folder is then emptied, so the save below
                // leaves a single copy.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IFileService>()
                        .SavePictureTemporal("Before.jpg", BeforeStream, paxidCamera, "TemporalBefore");
                    await Task.Delay(500);
                    var beforeImages =
                        DependencyService.Get<IFileService>().LoadAllPictures(paxidCamera, "TemporalBefore");
                    await Task.Delay(500);
                    for (int i = 0; i < beforeImages.Count; i++)
                    {
                        BeforeStream = DependencyService.Get<IFileService>()
                            .GetStreamFromPath(beforeImages[i].ToString());
                        await Task.Delay(500);
                        BeforeStream = DependencyService.Get<IFileService>().ChangeOrientation(BeforeStream);
                        await Task.Delay(500);
                    }

                    DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidCamera, "TemporalBefore");
                }

                // This save runs on every platform. Outside iOS it writes the plugin's stream
                // exactly as returned.
                DependencyService.Get<IFileService>()
                    .SavePictureTemporal("Before.jpg", BeforeStream, paxidCamera, "TemporalBefore");
            }
            else if (clasification == "After")
            {
                AfterStream = file.GetStreamWithImageRotatedForExternalStorage();
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidCamera, "TemporalAfterNew");
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidCamera, "TemporalAfter");
                var now = DateTime.Now;
                // Month, day and year are not zero padded and come from the device's local clock,
                // so two photos taken on the same day get the same name.
                var fileName = string.Format("{0}_{1}_{2}.jpg", now.Month, now.Day, now.Year);
                
                // Same save, reload and reorient round trip as the Before branch, using
                // TemporalAfterNew, which is emptied again before the final save.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IFileService>()
                        .SavePictureTemporal(fileName, AfterStream, paxidCamera, "TemporalAfterNew");
                    await Task.Delay(500);
                    var afterPhotos =
                        DependencyService.Get<IFileService>().LoadAllPictures(paxidCamera, "TemporalAfterNew");
                    await Task.Delay(500);
                    for (int i = 0; i < afterPhotos.Count; i++)
                    {
                        AfterStream = DependencyService.Get<IFileService>()
                            .GetStreamFromPath(afterPhotos[i].ToString());
                        await Task.Delay(500);
                        AfterStream = DependencyService.Get<IFileService>().ChangeOrientation(AfterStream);
                        await Task.Delay(500);
                    }

                    DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidCamera, "TemporalAfterNew");
                }

                DependencyService.Get<IFileService>()
                    .SavePictureTemporal(fileName, AfterStream, paxidCamera, "TemporalAfterNew");
                await Task.Delay(1000);
                // The list holds the files of TemporalAfterNew. Dates are file creation times, so
                // they tell when each file was written to that folder, not when the photo was
                // taken.
                var beforeImages =
                    DependencyService.Get<IFileService>().LoadAllPictures(paxidCamera, "TemporalAfterNew");
                await Task.Delay(1000);
                for (int i = 0; i < beforeImages.Count; i++)
                {
                    DatesPhotos.Add(File.GetCreationTime(beforeImages[i].ToString()).ToString());
                    await Task.Delay(1000);
                }
            }
        }

        /// <summary>
        /// Handles iOS gallery picks in two passes. First each picture is downscaled and saved into
        /// a staging folder; then every staged file is reoriented and saved into the destination
        /// folder. For Before, TemporalBeforeNew is staging and TemporalBefore the destination. For
        /// After the roles swap: TemporalAfter is staging and is emptied at the end, and
        /// TemporalAfterNew is the destination.
        /// </summary>
        public async Task LoadImagenesiOS(IList<Models.MediaFile> images_iOS, string clasification, string paxidiOS)
        {
            Paths.Clear();
            DatesPhotos.Clear();
            if (clasification == "Before")
            {
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidiOS, "TemporalBeforeNew");
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidiOS, "TemporalBefore");

                for (int i = 0; i < images_iOS.Count; i++)
                {
                    // The same path is opened twice. sizeStream is consumed by SKBitmap.Decode to
                    // learn the dimensions, and BeforeStream supplies the raw bytes for
                    // ResizeImage, so neither read leaves the other stream at its end.
                    var sizeStream = DependencyService.Get<IFileService>()
                        .GetStreamFromPath(images_iOS[i].Path.ToString());
                    BeforeStream = DependencyService.Get<IFileService>().GetStreamFromPath(images_iOS[i].Path.ToString());

                    float width = 0;
                    float height = 0;
                    float percent = 0;
                    SKBitmap bm = SKBitmap.Decode(sizeStream);
                    width = bm.Width;
                    height = bm.Height;
                    // Caps the longer side at 2000 pixels; percent is how far that side exceeds
                    // 2000, as a share of its length. For 4000x3000 the width branch runs,
                    // wPercent is 40 and percent 50, giving 2000x1500. For 3000x4500 percent is
                    // 2500/45, about 55.56, giving 1333x2000. Squares take the width branch, and
                    // pictures with both sides at most 2000 keep percent 0 and their size.
                    if (height > 2000 || width > 2000)
                    {
                        if (height > width)
                        {
                            var hPercent = height / 100;
                            percent = (height - 2000) / hPercent;
                        }
                        else
                        {
                            var wPercent = width / 100;
                            percent = (width - 2000) / wPercent;
                        }
                    }

                    width = (int) Math.Round((double) (width * (1 - percent / 100)));
                    height = (int) Math.Round((double) (height * (1 - percent / 100)));
                    // The bytes are copied out before the streams and bitmap are disposed. Only
                    // the new MemoryStream over the resized bytes stays in BeforeStream.
                    byte[] srcArr = GetByteArrayFromStream(BeforeStream);
                    BeforeStream.Dispose();
                    sizeStream.Dispose();
                    bm.Dispose();

                    byte[] dstArr = null;
                    dstArr = DependencyService.Get<IFileService>().ResizeImage(srcArr, (int) width, (int) height);

                    BeforeStream = new MemoryStream(dstArr);

                    DependencyService.Get<IFileService>()
                        .SavePictureTemporal("Before.jpg", BeforeStream, paxidiOS, "TemporalBeforeNew");
                    await Task.Delay(500);
                }

                // The second pass works from the folder listing, not from images_iOS, so it
                // reorients whatever files TemporalBeforeNew holds.
                var newResizedList =
                    DependencyService.Get<IFileService>().LoadAllPictures(paxidiOS, "TemporalBeforeNew");

                for (int i = 0; i < newResizedList.Count; i++)
                {
                    try
                    {
                        // This ChangeOrientation overload takes a file path, unlike the Stream
                        // overload that LoadImagen uses.
                        BeforeStream = DependencyService.Get<IFileService>()
                            .ChangeOrientation(newResizedList[i].ToString());
                        DependencyService.Get<IFileService>()
                            .SavePictureTemporal("Before.jpg", BeforeStream, paxidiOS, "TemporalBefore");
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    await Task.Delay(500);
                }
            }
            else if (clasification == "After")
            {
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidiOS, "TemporalAfter");
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidiOS, "TemporalAfterNew");

                for (int i = 0; i < images_iOS.Count; i++)
                {
                    // Dates come from each media file's ImageDate in images_iOS order, before any
                    // file work. If a later step in the loop throws, the list already holds a date
                    // for a picture that was not saved.
                    DatesPhotos.Add(images_iOS[i].ImageDate.ToString());

                    var sizeStream = DependencyService.Get<IFileService>()
                        .GetStreamFromPath(images_iOS[i].Path.ToString());
                    AfterStream = DependencyService.Get<IFileService>().GetStreamFromPath(images_iOS[i].Path.ToString());
                    // The original file name is kept through both passes, so the final files in
                    // TemporalAfterNew carry the gallery names rather than a date-based name.
                    var fileName = Path.GetFileName(images_iOS[i].Path.ToString());
                    
                    float width = 0;
                    float height = 0;
                    float percent = 0;
                    SKBitmap bm = SKBitmap.Decode(sizeStream);
                    width = bm.Width;
                    height = bm.Height;
                    // Same 2000-pixel cap on the longer side as the Before branch.
                    if (height > 2000 || width > 2000)
                    {
                        if (height > width)
                        {
                            var hPercent = height / 100;
                            percent = (height - 2000) / hPercent;
                        }
                        else
                        {
                            var wPercent = width / 100;
                            percent = (width - 2000) / wPercent;
                        }
                    }

                    width = (int) Math.Round((double) (width * (1 - percent / 100)));
                    height = (int) Math.Round((double) (height * (1 - percent / 100)));
                    byte[] srcArr = GetByteArrayFromStream(AfterStream);
                    AfterStream.Dispose();
                    sizeStream.Dispose();
                    bm.Dispose();

                    byte[] dstArr = null;
                    dstArr = DependencyService.Get<IFileService>().ResizeImage(srcArr, (int) width, (int) height);


                    AfterStream = new MemoryStream(dstArr);
                    
                    DependencyService.Get<IFileService>()
                        .SavePictureTemporal(fileName, AfterStream, paxidiOS, "TemporalAfter");
                    await Task.Delay(500);
                }
// Reorients from the TemporalAfter listing, then empties TemporalAfter, so only TemporalAfterNew
// keeps files.
var orientatedtList = DependencyService.Get<IFileService>().LoadAllPictures(paxidiOS, "TemporalAfter"); 
                for(int i = 0; i < orientatedtList.Count; i++)
                {
                    try
                    {
                        var fileName = Path.GetFileName(orientatedtList[i]);
                        AfterStream = DependencyService.Get<IFileService>()
                            .ChangeOrientation(orientatedtList[i].ToString());
                        DependencyService.Get<IFileService>()
                            .SavePictureTemporal(fileName, AfterStream, paxidiOS, "TemporalAfterNew");
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    await Task.Delay(500);
                }
                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxidiOS, "TemporalAfter");
            }
        }

        /// <summary>
        /// Handles Android gallery paths in one pass with no resizing. ChangeOrientationAndroid
        /// returns reoriented bytes for each path, which are wrapped in a MemoryStream and saved.
        /// Before pictures all go to TemporalBefore as Before.jpg; After pictures go to
        /// TemporalAfterNew under a Month_Day_Year name.
        /// </summary>
        public async Task LoadImagenesAndroid(List<string> images, string clasification, string pxidAndroid)
        {
            Paths.Clear();
            DatesPhotos.Clear();
            if (clasification == "Before")
            {
                DependencyService.Get<IFileService>().DeleteTemporalFiles(pxidAndroid, "TemporalBefore");
                for (int i = 0; i < images.Count; i++)
                {
                    try
                    {
                        byte[] byteArray = DependencyService.Get<IFileService>()
                            .ChangeOrientationAndroid(images[i].ToString());
                        BeforeStream = new MemoryStream(byteArray);
                        DependencyService.Get<IFileService>()
                            .SavePictureTemporal("Before.jpg", BeforeStream, pxidAndroid, "TemporalBefore");
                        await Task.Delay(500);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            else if (clasification == "After")
            {
                // DatesPhotos was already cleared at the top, so this leaves the same empty list.
                DatesPhotos.Clear();
                DependencyService.Get<IFileService>().DeleteTemporalFiles(pxidAndroid, "TemporalAfter");
                DependencyService.Get<IFileService>().DeleteTemporalFiles(pxidAndroid, "TemporalAfterNew");
                for (int i = 0; i < images.Count; i++)
                {
                    // The creation time is formatted to a string and then parsed back with
                    // Convert.ToDateTime, both in the current culture. Only its month, day and
                    // year reach the file name.
                    DatesPhotos.Add(File.GetCreationTime(images[i].ToString()).ToString());
                    
                    var date = Convert.ToDateTime(File.GetCreationTime(images[i].ToString()).ToString());
                    var fileName = $"{date.Month}_{date.Day}_{date.Year}{".jpg"}";
                    try
                    {
                        byte[] byteArray = DependencyService.Get<IFileService>()
                            .ChangeOrientationAndroid(images[i].ToString());

                        AfterStream = new MemoryStream(byteArray);

                        DependencyService.Get<IFileService>()
                            .SavePictureTemporal(fileName, AfterStream, pxidAndroid, "TemporalAfterNew");
                    }
                    catch (Exception ex)
                    {
                        throw ex;   
                    }

                    await Task.Delay(500);
                }
            }
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a new array. The source stream
        /// is left open; the iOS callers dispose it themselves.
        /// </summary>
        public static byte[] GetByteArrayFromStream(Stream sourceStream)
        {
            using (var memoryStream = new MemoryStream())
            {
                sourceStream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Shows one alert per failed check, the permission alert first. If both checks fail, both
        /// alerts appear one after the other.
        /// </summary>
        async Task ShowValidationWarnings(bool isPermissionGranted, bool isCameraSupported)
        {
            if (!isPermissionGranted)
            {
                await _pageDialogService.DisplayAlertAsync("Camera Permissions", "No camera permissions granted.",
                    "OK");
            }

            if (!isCameraSupported)
            {
                await _pageDialogService.DisplayAlertAsync("No Camera", "No camera available.", "OK");
            }
        }

        /// <summary>
        /// Gallery counterpart: the storage alert comes first, then the gallery alert, each awaited
        /// before the next.
        /// </summary>
        async Task ShowValidationWarningsGallery(bool isStorageGranted, bool isPhotoGranted)
        {
            if (!isStorageGranted)
            {
                await _pageDialogService.DisplayAlertAsync("Storage Permissions", "No storage permissions granted.",
                    "OK");
            }

            if (!isPhotoGranted)
            {
                await _pageDialogService.DisplayAlertAsync("Gallery Permissions", "No gallery permissions.", "OK");
            }
        }

        /// <summary>
        /// Appends creation times to the caller's DatesFiles and returns that same list instance.
        /// Only the list for the running platform is read, so the other may be null, and on any
        /// other platform DatesFiles comes back unchanged. On iOS this reads file creation times
        /// from each Path, not ImageDate as the iOS loaders do.
        /// </summary>
        public List<string> AddFilesDates(IList<Models.MediaFile> list_imagesiOS, List<string> list_imagesAndroid,
            List<string> DatesFiles)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                for (int i = 0; i < list_imagesiOS.Count; i++)
                {
                    DatesFiles.Add(File.GetCreationTime(list_imagesiOS[i].Path.ToString()).ToString());
                }
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                for (int i = 0; i < list_imagesAndroid.Count; i++)
                {
                    DatesFiles.Add(File.GetCreationTime(list_imagesAndroid[i].ToString()).ToString());
                }
            }

            return DatesFiles;
        }

        /// <summary>
        /// Rebuilds TemporalAfterNew from a fresh gallery pick and returns its file list. Both
        /// after folders are emptied first. DatesPhotos is cleared too, so it holds only the new
        /// dates. Android writes reoriented bytes straight to
        /// TemporalAfterNew. iOS resizes into TemporalAfterNewHelper first, then reorients into
        /// TemporalAfterNew and removes the helper folder.
        /// </summary>
        public async Task<List<string>> PickMoreAfterImages(IList<Models.MediaFile> list_imagesiOS,
            List<string> list_imagesAndroid,
            string clasification, string paxid)
        {
            // Both folders are emptied before any platform check, so on a platform other than
            // Android or iOS the method returns the listing of an emptied folder.
            DependencyService.Get<IFileService>().DeleteTemporalFiles(paxid, "TemporalAfterNew");
            DatesPhotos.Clear();
            DependencyService.Get<IFileService>().DeleteTemporalFiles(paxid, "TemporalAfterNewHelper");
            await Task.Delay(500);
            if (Device.RuntimePlatform == Device.Android)
            {
                
                for (int i = 0; i < list_imagesAndroid.Count; i++)
                {
                    try
                    {
                    // Dates are added inside the try, in input order. The file name is built the
                    // same way as in LoadImagenesAndroid.
                    DatesPhotos.Add(File.GetCreationTime(list_imagesAndroid[i].ToString()).ToString());
                    var date = Convert.ToDateTime(File.GetCreationTime(list_imagesAndroid[i].ToString()).ToString());
                    var fileName = $"{date.Month}_{date.Day}_{date.Year}{".jpg"}";
                    
                        byte[] byteArray = DependencyService.Get<IFileService>()
                            .ChangeOrientationAndroid(list_imagesAndroid[i].ToString());
                        await Task.Delay(500);
                        AfterStream = new MemoryStream(byteArray);
                        await Task.Delay(500);
                        DependencyService.Get<IFileService>()
                            .SavePictureTemporal(fileName, AfterStream, paxid, "TemporalAfterNew");
                        await Task.Delay(500);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                string fileName = string.Empty;
                for (int i = 0; i < list_imagesiOS.Count; i++)
                {
                    // The date is first written with slashes, which then become underscores,
                    // giving the same Month_Day_Year.jpg pattern as the Android branch. Here the
                    // source is ImageDate, not a file time.
                    DatesPhotos.Add(list_imagesiOS[i].ImageDate.ToString());
                    var date = Convert.ToDateTime(list_imagesiOS[i].ImageDate);
                    var dateTemporal = $"{date.Month}/{date.Day}/{date.Year}";
                    dateTemporal = dateTemporal.Replace("/", "_");
                    fileName = dateTemporal + ".jpg";
                    
                    var sizeStream = DependencyService.Get<IFileService>()
                        .GetStreamFromPath(list_imagesiOS[i].Path.ToString());
                    AfterStream = DependencyService.Get<IFileService>().GetStreamFromPath(list_imagesiOS[i].Path.ToString());
                    await Task.Delay(500);
                    float width = 0;
                    float height = 0;
                    float percent = 0;
                    SKBitmap bm = SKBitmap.Decode(sizeStream);
                    width = bm.Width;
                    height = bm.Height;
                    // Same 2000-pixel cap on the longer side as in LoadImagenesiOS.
                    if (height > 2000 || width > 2000)
                    {
                        if (height > width)
                        {
                            var hPercent = height / 100;
                            percent = (height - 2000) / hPercent;
                        }
                        else
                        {
                            var wPercent = width / 100;
                            percent = (width - 2000) / wPercent;
                        }
                    }

                    width = (int) Math.Round((double) (width * (1 - percent / 100)));
                    height = (int) Math.Round((double) (height * (1 - percent / 100)));
                   byte[] srcArr = GetByteArrayFromStream(AfterStream);
                    AfterStream.Dispose();
                    sizeStream.Dispose();
                    bm.Dispose();

                    byte[] dstArr = null;
                    dstArr = DependencyService.Get<IFileService>().ResizeImage(srcArr, (int) width, (int) height);

                    AfterStream = new MemoryStream(dstArr);

                    DependencyService.Get<IFileService>()
                        .SavePictureTemporal(fileName, AfterStream, paxid, "TemporalAfterNewHelper");
                    await Task.Delay(500);
                }
                // Reorientation runs over the helper folder listing rather than over
                // list_imagesiOS.
                var newResizedList = DependencyService.Get<IFileService>().LoadAllPictures(paxid, "TemporalAfterNewHelper");
                await Task.Delay(500);
                
                
                for(int i = 0; i < newResizedList.Count; i++)
                {
                    try
                    {
                        await Task.Delay(500);
                        AfterStream = DependencyService.Get<IFileService>()
                            .ChangeOrientation(newResizedList[i].ToString());
                        await Task.Delay(500);
                        // Each reoriented file keeps the name of its staged file in the helper folder.
                        DependencyService.Get<IFileService>()
                            .SavePictureTemporal(Path.GetFileName(newResizedList[i].ToString()), AfterStream, paxid, "TemporalAfterNew");
                        await Task.Delay(500);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                DependencyService.Get<IFileService>().DeleteTemporalFiles(paxid, "TemporalAfterNewHelper");
            }
            await Task.Delay(500);
            // The returned list is the folder listing, while DatesPhotos follows the input order;
            // nothing here pairs one with the other.
            return DependencyService.Get<IFileService>()
                .LoadAllPictures(paxid, "TemporalAfterNew");
        }

        /// <summary>
        /// Adds one camera photo to TemporalAfterNew without clearing it, and returns every file
        /// there. DatesPhotos is rebuilt with one entry for each file in the folder on every call.
        /// </summary>
        public async Task<List<string>> CaptureMoreAfterImages(Plugin.Media.Abstractions.MediaFile file, string clasification, string paxid)
        {
            // The name uses today's date, not a time read from the photo, so every capture on the
            // same day gets the same name.
            AfterStream = file.GetStreamWithImageRotatedForExternalStorage();
            var now = DateTime.Now;
            var fileName = $"{now.Month}_{now.Day}_{now.Year}{".jpg"}";

            DependencyService.Get<IFileService>()
                .SavePictureTemporal(fileName, AfterStream, paxid, "TemporalAfterNew");
            await Task.Delay(500);
            var temporalfiles =
                DependencyService.Get<IFileService>().LoadAllPictures(paxid, "TemporalAfterNew");
            await Task.Delay(500);
            // Clearing just before the rebuild replaces earlier entries, including ImageDate
            // values from PickMoreAfterImages, with file creation times.
            DatesPhotos.Clear();
            for (int i = 0; i < temporalfiles.Count; i++)
            {
                DatesPhotos.Add(File.GetCreationTime(temporalfiles[i].ToString()).ToString());
            }

            return temporalfiles;
        }

        /// <summary>
        /// Both photo arguments are file paths, and each is decoded here only to read its size. The
        /// smallest width and the smallest height are taken separately, so a 3000x4000 before and a
        /// 2000x2500 after both become 2000x2500 and the result is 4000x2500. The encoded image
        /// goes to SavePicture with _myTreatmentDate, paxId and the merged_photos folder.
        /// </summary>
        public async Task MergePictures(string _myBeforePhoto, string _myAfterPhoto, string _myTreatmentDate,
            string paxId)
        {
            
            await Task.Delay(1000);
            string[] photos = {_myBeforePhoto, _myAfterPhoto};

            List<int> widths = new List<int>();
            List<int> heights = new List<int>();

            foreach (var item in photos)
            {
                SKBitmap bitmap = SKBitmap.Decode(item.ToString());
                widths.Add(bitmap.Width);
                heights.Add(bitmap.Height);
            }

            int width = widths.Min();
            int height = heights.Min();
            var mergedPhotoStream = CombineImages(photos, width, height).Encode().AsStream();

            DependencyService.Get<IFileService>()
                .SavePicture("mergedphoto.jpg", _myTreatmentDate, mergedPhotoStream, paxId, "merged_photos");
            await Task.Delay(500);
        }

        /// <summary>
        /// Decodes each path again and resizes it to exactly width by height, so a picture with a
        /// different aspect ratio is stretched. The canvas is width times the number of files wide
        /// and one height tall, cleared to transparent, and pictures are drawn left to right in
        /// array order. The snapshot is taken before the surface is disposed, and finally disposes
        /// the resized bitmaps whether drawing succeeds or throws.
        /// </summary>
        SKImage CombineImages(string[] files, int width, int height)
        {
            List<SKBitmap> myimages = new List<SKBitmap>();

            SKImage finalImage = null;

            try
            {
                foreach (string file in files)
                {
                    SKBitmap bm = SKBitmap.Decode(file).Resize(new SKSizeI(width, height), SKFilterQuality.High);
                    myimages.Add(bm);
                }

                var imageInfo = new SKImageInfo(width * files.Count(), height);
                using (SKSurface surface = SKSurface.Create(imageInfo))
                {
                    SKCanvas canvas = surface.Canvas;
                    canvas.Clear(SKColors.Transparent);
                    int currentWidth = 0;
                    // currentHeigth is never changed, so every picture starts at the top edge.
                    int currentHeigth = 0;
                    foreach (SKBitmap image in myimages)
                    {
                        canvas.DrawBitmap(image,
                            SKRect.Create(currentWidth, currentHeigth, image.Width, image.Height),
                            (SKPaint) null);
                        currentWidth = currentWidth + image.Width;
                    }

                    finalImage = surface.Snapshot();
                }

                return finalImage;
            }
            finally
            {
                foreach (SKBitmap image in myimages)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the merged file, then the file service's record for that file name. Any
        /// exception is written to the console and not passed on, so callers get no signal. If
        /// File.Delete throws, the record is left in place.
        /// </summary>
        public void DeletePicture(string _myMergedPhoto, string paxId)
        {
            try
            {
                string fileName = Path.GetFileName(_myMergedPhoto);
                File.Delete(_myMergedPhoto);
                DependencyService.Get<IFileService>().DeleteTreatmentRecordDate(paxId, fileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
