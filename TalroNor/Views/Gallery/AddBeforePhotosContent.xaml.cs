/*
 * Handles a gallery page that crops and uploads "after" photos and lets the user pick an image
 * from a collection. The constructor sets up media access and exposes a static action that
 * switches the collection between single selection and no selection. Pressing the add button first
 * checks that the view model has treatments. It then opens a square cropper whose success callback
 * refills the view model's cropped list on the main thread and uploads once, while failure returns
 * to the gallery. Tapping an item toggles the view model's selected image and runs its selection
 * command.
 */
using TalroNor.Models;
using TalroNor.Resources;
using TalroNor.ViewModels.Gallery;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Stormlion.ImageCropper;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using MediaFile = TalroNor.Models.MediaFile;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBeforePhotosContent : ContentPage
    {
        public AddBeforePhotosContent()
        {
            InitializeComponent();

            // Initializes the Media where is saved the selected image by the user
            CrossMedia.Current.Initialize();

            // Use the Safe area for the contents on iOS
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // The static action holds this instance's handler, so building another page replaces
            // it and later calls reach only the newest page.
            ChangeSelectionModeAction = new Action<bool>(ChangeCollectionSelection);
        }

        public static Action<bool> ChangeSelectionModeAction { get; set; }

        private void ChangeCollectionSelection(bool seeAllPhotos)
        {
            // True gives single selection and false gives none, so taps are ignored unless all
            // photos are shown.
            ImageCollectionVw.SelectionMode = seeAllPhotos ?
                SelectionMode.Single : SelectionMode.None;
        }

        protected async void Button_AddAfterPhotosPressed(object sender, EventArgs e)
        {
            try
            {
                var viewModel = (AddBeforePhotosViewModel)BindingContext;

                // The success callback captures this flag, so the upload runs at most once even if
                // the callback fires again.
                bool isImageFullyLoadedAtViewModel = false;

                // Without treatments, only the warning is shown and no cropper opens.
                if (!viewModel.IsThereTreatments)
                {
                    await viewModel.ShowWarningPop();
                    return;
                }

                await Task.Delay(0);
                // A 1:1 aspect ratio forces square crops, and the pick options cap the longer
                // image side at 2000 pixels.
                var cropper = new Stormlion.ImageCropper.ImageCropper
                {
                    AspectRatioX = 1,
                    AspectRatioY = 1,
                    SelectSourceTitle = "How would you like to select your After treatment picture?",
                    TakePhotoTitle = "Camera", PhotoLibraryTitle = "Gallery", CancelButtonTitle = "Cancel",
                    PickMediaOptions = new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 2000
                    },

                    Success = imageListSource =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Clearing first keeps only the latest batch. For example, three
                            // returned images give a count of 3, which matches the source count
                            // and triggers the upload.
                            viewModel.ImageCroppedsList.Clear();

                            foreach (var item in imageListSource)
                            {
                                viewModel.ImageCroppedsList.Add(new ImageCropped
                                {
                                    ImagePath = item.ImagePath,
                                    OriginalPictureDate = item.OriginalPictureDate
                                });
                            }

                            // When all the cropped images are loaded, the after photos are uploaded
                            if (viewModel.ImageCroppedsList.Count == imageListSource.Count && !isImageFullyLoadedAtViewModel)
                            {
                                // The flag is set before awaiting, so a callback queued during the
                                // upload skips it.
                                isImageFullyLoadedAtViewModel = true;
                                await viewModel.UploadAfterPhotos();
                            }
                        });
                    },
                    Faiure = new Action(() =>
                    {
                        // The failure callback navigates back to the gallery on the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await viewModel.GoBackToGallery();
                        });
                    })

                };
                cropper.Show(this);
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console, and the page stays as it is.
                Console.WriteLine(ex);
            }
        }

        private void SetImageOnCollectionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This also returns when the handler runs again after the selection is reset to null
            // below, because that selection is empty.
            if (!(e.CurrentSelection.FirstOrDefault() is MediaFile urlImage))
            {
                return;
            }

            var viewModel = (AddBeforePhotosViewModel)BindingContext;
            var SelectedImg = viewModel.SelectedImage ?? string.Empty;

            // Toggle: with nothing selected the tapped URL is chosen, and a different URL replaces
            // it. Tapping the selected URL again clears it, so selecting "a" and tapping "a"
            // yields an empty string.
            viewModel.SelectedImage = SelectedImg == string.Empty ? urlImage.ImageUrl : SelectedImg != urlImage.ImageUrl ? urlImage.ImageUrl : string.Empty;

            // The command runs only when it allows execution, and the selection reset afterwards
            // lets the same item be tapped again.
            if (viewModel.ItemSelectedCommand.CanExecute())
            {
                viewModel.ItemSelectedCommand.Execute();
            }
            ((CollectionView)sender).SelectedItem = null;
        }
    }
}
