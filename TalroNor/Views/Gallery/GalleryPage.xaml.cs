/*
 * Code-behind for a gallery page that lets the user add "after treatment" photos. A tap checks the
 * bound GalleryViewModel; if after photos are enabled, it opens a square image cropper whose
 * Success callback fills the view model's cropped-image list and then starts the upload. If they
 * are disabled, the tap shows a warning instead. Any exception thrown while setting this up is
 * written to the console.
 */
using System;
using TalroNor.Models;
using TalroNor.ViewModels.Gallery;
using Prism.Navigation;
using Stormlion.ImageCropper;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryPage : ContentPage
    {
        public GalleryPage()
        {
            InitializeComponent();
            // The media plugin is initialized here, before any tap can open the cropper that picks
            // or takes photos with it.
            Plugin.Media.CrossMedia.Current.Initialize();
            // Keeps page content inside the iOS safe area, clear of the notch and home indicator.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        void CarouselView_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            DisplayAlert("ASDA", e.CurrentPosition.ToString(), "OK");
        }

        void TapGestureRecognizer_AddBeforePhotosTapped(object sender, EventArgs e) => loadbeforeImageSource();

        async void TapGestureRecognizer_AddAfterPhotosTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The cast throws if BindingContext is not a GalleryViewModel; the catch below
                // handles that.
                GalleryViewModel viewModel = (GalleryViewModel)this.BindingContext;
                // Captured by the Success closure so one tap's callback triggers at most one
                // upload.
                var isImageFullyLoadedAtViewModel = false;

                if(viewModel.IsAfterPhotosEnabled)
                {
                    
                    new Stormlion.ImageCropper.ImageCropper()
                    {
                        // A 1:1 ratio forces a square crop.
                        AspectRatioX = 1,
                        AspectRatioY = 1,
                        SelectSourceTitle = "How would you like to select your After treatment picture?",
                        TakePhotoTitle = "Camera",
                        PhotoLibraryTitle = "Gallery",
                        CancelButtonTitle = "Cancel",
                        PickMediaOptions = new Plugin.Media.Abstractions.PickMediaOptions
                        {
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Large,
                            MaxWidthHeight = 2000,
                        },

                        Success = async (imageListSource) =>
                        {
                            // Clearing first means the list holds only this selection, so its
                            // count can be compared with the result count.
                            viewModel.ImageCroppedsList.Clear();
                            foreach(var item in imageListSource)
                            {
                                viewModel.ImageCroppedsList.Add(new ImageCropped()
                                {
                                    ImagePath = item.ImagePath,
                                    OriginalPictureDate = item.OriginalPictureDate
                                });
                            }

                            // After adding every item the counts match (3 results give 3 entries),
                            // so the upload runs once, on the first success.
                            if(viewModel.ImageCroppedsList.Count == imageListSource.Count & !isImageFullyLoadedAtViewModel)
                            {
                                isImageFullyLoadedAtViewModel = true;
                                await viewModel.UploadAfterPhotos();
                            }
                        }
                    }.Show(this);
                } else {
                    await viewModel.ShowWarningPop();
                }

            } 
            catch(Exception ex) 
            {
                Console.WriteLine(ex);
            }
        }
    }
}
