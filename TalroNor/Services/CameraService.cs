/*
 * Takes one photo with the device camera after initializing the media plugin and making sure both
 * camera and storage permissions are granted. UploadByCamera runs the steps in order: Initialize,
 * then the permission check, which may prompt the user, then the support check. TakePhoto runs
 * only when both checks pass. The caller gets back the photo or null, together with the two check
 * results, so it can tell a denial from missing hardware from an empty capture.
 */
using TalroNor.Interfaces;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using static Plugin.Permissions.Abstractions.PermissionStatus;

namespace TalroNor.Services
{
    public class CameraService : ICameraService
    {
        public async Task<(MediaFile, bool, bool)> UploadByCamera(String clasification)
        {
            MediaFile file = null;
            try
            {
                await InitializeCamera();

                Boolean isPermisionsGranted = await PermissionsGranted();

                Boolean isCameraSupported = IsCameraSupported();

                // The non-short-circuit & combines two values that are already computed, so no
                // check is skipped; the photo is taken only when both are true.
                if (isCameraSupported & isPermisionsGranted)
                {
                    file = await TakePhoto(clasification);
                }

                return (file, isPermisionsGranted, isCameraSupported);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private async Task<Boolean> InitializeCamera()
        {
            return await CrossMedia.Current.Initialize();
        }

        private Boolean IsCameraSupported()
        {
            // The camera counts as usable if either flag is true, so a device that reports only
            // photo support still passes.
            return CrossMedia.Current.IsCameraAvailable || CrossMedia.Current.IsTakePhotoSupported;
        }

        private async Task<Boolean> PermissionsGranted()
        {
            PermissionStatus nStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            PermissionStatus cStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

            // Each permission is requested only when its check did not return Granted, and the
            // request's result replaces the checked status; the method returns true only when both
            // end as Granted.
            if (cStatus != Granted)
            {
                cStatus = (await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera }))[Permission.Camera];
            }

            if (nStatus != Granted)
            {
                var RQstatus = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                nStatus = RQstatus[Permission.Storage];
            }

            return cStatus == Granted && nStatus == Granted;

        }

        private async Task<MediaFile> TakePhoto(String clasification)
        {
            TaskCompletionSource<MediaFile> taskCompleted = new TaskCompletionSource<MediaFile>();

            // default(DateTime) has month 1, day 1 and year 1, so the name built below is always
            // 1_1_1.jpg inside the folder named by clasification.
            DateTime localDate = default(DateTime);

           
            // Scales the photo so its larger side is at most 2000 pixels, keeps metadata, corrects
            // rotation and opens the rear camera.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = clasification,
                Name = $"{localDate.Month}_{localDate.Day}_{localDate.Year}" + ".jpg",
                RotateImage = true,
                SaveMetaData = true,
                PhotoSize = PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000,
                DefaultCamera = CameraDevice.Rear,
            });

            // Both branches complete the source with the same value, so the returned task yields
            // the plugin's result unchanged, null included.
            if (file != null)
            {
                taskCompleted.SetResult(file);
            }
            else
            {
                taskCompleted.SetResult(null);
            }
			return  await taskCompleted.Task;
        }
    }
}
