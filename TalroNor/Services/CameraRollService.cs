/*
 * Lets the user pick images from the device gallery after checking the storage and photos
 * permissions. UploadByGallery requests any permission not yet granted, then picks through a
 * platform route. On Android it opens the gallery through a dependency service and waits for the
 * selected paths to arrive as a MessagingCenter message; on iOS it awaits a multi-picker service.
 * The result tuple carries both permission flags, so callers can tell a denial from a platform
 * with no picker route.
 */
using TalroNor.Interfaces;
using TalroNor.Models;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalroNor.Services
{
    public class CameraRollService : ICameraRollService
    {
        /// <summary>
        /// Only the iOS OnMediaPicked handler fills this, on the main thread. It isn't part of the
        /// returned tuple.
        /// </summary>
        ObservableCollection<MediaFile> Media { get; set; } = new ObservableCollection<MediaFile>();
        /// <summary>
        /// Only the list for the current platform is set. If either permission is denied, or the
        /// platform is neither Android nor iOS, both lists are null.
        /// </summary>
        public async Task<(List<string> imagesAndroid, IList<MediaFile> imagesIos, bool storageGranted, bool photosGranted)> UploadByGallery()
        {
            List<string> _images = null;
            IList<MediaFile> _list = null;
            try
            {
                var (storageGranted, photosGranted) = await PermissionsGranted();
                if (storageGranted && photosGranted)
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        _images = await GetMediaAndroid();
                    }
                    if (Device.RuntimePlatform == "iOS")
                    {
                        _list = await GetMediaIOS();
                    }
                }
                return (_images, _list, storageGranted, photosGranted);
            }
            catch (Exception e)
            {

                // Errors are rethrown to the caller.
                throw e;
            }
        }
        /// <summary>
        /// Checks both permissions, then requests only those not yet granted, one at a time, and
        /// reads each new status from the result dictionary.
        /// </summary>
        private async Task<(bool storageGranted, bool photosGranted)> PermissionsGranted()
        {
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            var photosStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

            if (storageStatus != PermissionStatus.Granted)
            {
                var result = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = result[Permission.Storage];
            }
            if (photosStatus != PermissionStatus.Granted)
            {
                var result = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                photosStatus = result[Permission.Photos];
            }
            return (storageStatus == PermissionStatus.Granted, photosStatus == PermissionStatus.Granted);
        }

        private async Task<List<string>> GetMediaAndroid()
        {
            // The completion source turns the message callback into an awaitable result. If the
            // message never arrives, the returned task doesn't complete.
            TaskCompletionSource<List<string>> taskCompleted = new TaskCompletionSource<List<string>>();

            DependencyService.Get<IMediaService>().OpenGallery();

            //in case it was already subscribed before
            MessagingCenter.Unsubscribe<App, List<string>>((App)Application.Current, "ImagesSelectedAndroid");

            // The handler stays subscribed after it completes; the Unsubscribe above removes it
            // before the next pick.
            MessagingCenter.Subscribe<App, List<string>>((App)Application.Current, "ImagesSelectedAndroid", (s, images) =>
            {
                taskCompleted.SetResult(images);
            });
            return await taskCompleted.Task;
        }

        private async Task<IList<MediaFile>> GetMediaIOS()
        {
            TaskCompletionSource<IList<MediaFile>> taskCompleted = new TaskCompletionSource<IList<MediaFile>>();

            // The picked files come back as the awaited result. The OnMediaPicked handler is
            // attached only after that, and each call adds another one.
            var result = await DependencyService.Get<IMultiMediaPickerService>().PickPhotosAsync();

            DependencyService.Get<IMultiMediaPickerService>().OnMediaPicked += (s, mediaFile) =>
            {
                Device.BeginInvokeOnMainThread(() => { Media.Add(mediaFile); });
            };

            // If the picker returns null, the task completes with null.
            if (result != null)
            {
                taskCompleted.SetResult(result);
            }
            else
            {
                taskCompleted.SetResult(null);
            }

            return await taskCompleted.Task;
        }
    }
}
