/*
 * Lets the user add "Before" or "After" photos from the gallery or the camera. Each tap handler
 * asks for the source through an action sheet and passes its label to the matching helper. The
 * camera helper uses that label as both the folder and the file name, shows the saved path, then
 * opens the SelectTreatmentDate page. The gallery helper only confirms the picked photo in an
 * alert. Exceptions from either path are caught in the handlers and shown to the user.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalroNor.Controls;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism;
using Prism.Ioc;
using Prism.Unity;

using TalroNor.Models;



namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartCreatingBeforeAfterMenu : ContentView
    {
        public StartCreatingBeforeAfterMenu()
        {
            InitializeComponent();
        }

        //--------------------------------------------------------Before & After Photos Upload

        //BEFORE
        async void UploadBeforePhotos(object sender, EventArgs e)
        {
            try
            {
                // The result is the text of the tapped button. Cancel or dismissal yields a value
                // that matches neither "Gallery" nor "Camera", so nothing runs.
                string action = await ActionToUploadPhotos("Before Photos");
                if (action == "Gallery")
                    await UploadByGallery("Before");
                if (action == "Camera")
                    await UploadByCamera("Before");
                action = "";
            }
            catch (Exception ex)
            {
                // Failures from picking, capture or navigation are shown in an alert instead of
                // propagating out of this async void handler.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        //AFTER
        async void UploadAfterPhotos(object sender, EventArgs e)
        {
            try
            {
                string action = await ActionToUploadPhotos("After Photos");
                if (action == "Gallery")
                    await UploadByGallery("After");
                if (action == "Camera")
                    await UploadByCamera("After");
                action = "";
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async Task<string> ActionToUploadPhotos(string title)
        {
            // "Cancel" is the cancel button and no destructive button is given. The handlers
            // compare the returned string against the two option labels.
            var result = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("How would you like to load your " + title + "?", "Cancel", null, "Gallery", "Camera");
            return result;
        }

        async Task UploadByCamera(string clasification)
        {
            // The media plugin is initialized before it is asked whether a camera is available.
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("No camera", "CAMERA NO AVAILABLE", "OK");
                return;
            }
            // The label names both the folder and the file, e.g. "Before" gives Before/Before.jpg.
            // The photo is also saved to the album, limited to 2000 on its longer side, saved at
            // quality 75, and opened on the front camera.
            var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                Directory = clasification,
                Name = clasification + ".jpg",
                SaveToAlbum = true,
                CompressionQuality = 75,
                CustomPhotoSize = 50,
                PhotoSize = PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 2000,
                DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
            });

            // A null file means the capture was cancelled, so no path is shown and no navigation
            // happens.
            if (file == null)
                return;

            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("File location", file.Path, "ok");
            // Only a completed capture leads on to choosing the treatment date.
            await Navigation.PushAsync(new SelectTreatmentDate());
        }

        async Task UploadByGallery(string clasification)
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Photos Not Supported", "Permission not granted to photos", "OK");
                return;
            }
            // Picked photos are scaled to the plugin's Medium size.
            var imageFile = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium
            });
            // Cancelling the picker returns null and ends the method silently.
            if (imageFile == null)
                return;
            // The alert shows the stream object's ToString text, not the image contents.
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("UPLOADED BY GALLERY " + clasification, imageFile.GetStream().ToString(), "OK");
        }

    }
}
