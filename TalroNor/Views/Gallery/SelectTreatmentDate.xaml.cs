/*
 * Code-behind for a page where the user picks a treatment date from a dropdown list and adds
 * after-treatment photos. Every handler casts BindingContext to SelectTreatmentDateViewModel, so
 * that view model must be set before any event fires. The handlers toggle the dropdown, size it
 * through Heightlist and record the chosen date. The photo button opens a square cropper, copies
 * its results into the view model on the main thread and then starts AddMoreAfterImagesTask.
 */
using System;
using TalroNor.ViewModels;
using Stormlion.ImageCropper;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using TalroNor.Models;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectTreatmentDate : ContentPage       
    {
        public SelectTreatmentDate()
        {
            InitializeComponent();

            // Keeps iOS content clear of the notch and home indicator.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            //clears the selection after an item has been tapped
            TreatmentList.ItemTapped += (sender, e) =>
            {
                if (e.Item == null)
                    return;

                if (sender is Xamarin.Forms.ListView lv)
                    lv.SelectedItem = null;
            };

        }
    
        private void GoBackToGalleryMainPage(object sender, EventArgs e)
        {
            try
            {

                // A missing or different BindingContext throws here, and the catch below only logs
                // it.
                var vm = (SelectTreatmentDateViewModel)BindingContext;
                if (vm.GoToMainPageGalleryCommand.CanExecute())
                {
                    vm.GoToMainPageGalleryCommand.Execute();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        private void ShowListTreatmentTapped(object sender, EventArgs e)
        {
            var vmTreatment = (SelectTreatmentDateViewModel)BindingContext;
            vmTreatment.IsDropdownSelected = !vmTreatment.IsDropdownSelected;

            // Each row gets 30 units, so four dates open to a height of 120; closing sets it to 0.
            vmTreatment.Heightlist = vmTreatment.IsDropdownSelected == true ? vmTreatment.TreatmentDates.Count*30 : 0;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem in the ItemTapped handler raises this event again with
                // null, and this return keeps that from overwriting the stored date.
                if (e.SelectedItem == null)
                    return;

                var vmTreatment = (SelectTreatmentDateViewModel)BindingContext;
                vmTreatment.SelectedDateTreatment = e.SelectedItem.ToString();
                vmTreatment.SelectedIndexDate = e.SelectedItemIndex;

                // Flips the dropdown state: an open list collapses to 0, while a closed one opens
                // to a fixed 110 rather than the per-row height used in ShowListTreatmentTapped.
                if (vmTreatment.IsDropdownSelected)
                {
                    vmTreatment.IsDropdownSelected = false;
                    vmTreatment.Heightlist = 0;
                }
                else
                {
                    vmTreatment.IsDropdownSelected = true;
                    vmTreatment.Heightlist = 110;
                }
            }
            catch (Exception exception)
            {
                Helpers.AnalyticsSender.SendException(exception);
            }
        }



        protected async void Button_AddAfterPhotosClicked(object sender, EventArgs e)
        {
            try
            {

                var viewModel = (SelectTreatmentDateViewModel)BindingContext;
                var isImageFullyLoadedAtViewModel = false;

                await Task.Delay(0);

                // Crops to a 1:1 square, and picked photos are scaled so their longest side is at
                // most 2000.
                var cropper = new Stormlion.ImageCropper.ImageCropper
                {
                    AspectRatioX = 1,
                    AspectRatioY = 1,
                    SelectSourceTitle = "How would you like to select your After treatment picture?",
                    TakePhotoTitle = "Camera",
                    PhotoLibraryTitle = "Gallery",
                    CancelButtonTitle = "Cancel",
                    PickMediaOptions = new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 2000
                    },
                    Success = imageListSource =>
                    {
                        // The callback is marshalled to the UI thread because it changes the
                        // collection in the view model.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Each success replaces the earlier picks rather than appending to
                            // them.
                            viewModel.ImageCroppedsList.Clear();
                            foreach (var imageSource in imageListSource)
                            {
                                viewModel.ImageCroppedsList.Add(new ImageCropped { ImagePath = imageSource.ImagePath, OriginalPictureDate = imageSource.OriginalPictureDate });
                            }
                            
                            // The flag limits AddMoreAfterImagesTask to one run per button press,
                            // even if Success fires again.
                            if (viewModel.ImageCroppedsList.Count == imageListSource.Count & !isImageFullyLoadedAtViewModel)
                            {
                                isImageFullyLoadedAtViewModel = true;
                                await viewModel.AddMoreAfterImagesTask();
                            }

                        });
                    }
                };

                // Exceptions raised later inside the Success callback are not caught by this try
                // block.
                cropper.Show(this);

            }
            catch(Exception exception)
            {
                Console.WriteLine(exception);
            }


        }

    }

}
