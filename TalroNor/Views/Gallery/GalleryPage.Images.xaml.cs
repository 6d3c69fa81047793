/*
 * Lets the gallery page take square "Before treatment" pictures and show gallery items. The picker
 * path starts a cropper with camera or library as the source. On success it copies each cropped
 * image's path and original date into the view model's list on the UI thread, then asks the view
 * model to upload them. The template path builds each item as a fixed 170 by 114 image bound to
 * the item's ImageUrl over a "Nude4" backing colour.
 */
using System;
using TalroNor.ViewModels.Gallery;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using Stormlion.ImageCropper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    public partial class GalleryPage : ContentPage
    {
       

        private async void loadbeforeImageSource()
        {
            try
            {
                bool isImageFullyLoadedAtViewModel = false;
                // The page's BindingContext must be a GalleryViewModel; any other object makes
                // this cast throw, which the catch below only logs.
                var viewModel = (GalleryViewModel)BindingContext;

                // The 1:1 aspect ratio forces a square crop, and MaxWidthHeight scales a picked
                // photo so its longer side is at most 2000 pixels.
                var imageCropper = new Stormlion.ImageCropper.ImageCropper
                {
                    AspectRatioX = 1,
                    AspectRatioY = 1,
                    SelectSourceTitle = "How would you like to select your Before treatment picture?",
                    TakePhotoTitle = "Camera",
                    PhotoLibraryTitle = "Gallery",
                    CancelButtonTitle = "Cancel",
                    PickMediaOptions = new PickMediaOptions()
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 2000
                    },
                    Success = (imageListSource) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                             // The list is cleared first so it holds only the images from this
                             // selection, not those from an earlier one.
                             viewModel.ImageCroppedsList.Clear();
                             foreach (var i in imageListSource)
                             {
                              viewModel.ImageCroppedsList.Add(new Models.ImageCropped()
                              {
                                ImagePath = i.ImagePath,
                                OriginalPictureDate = i.OriginalPictureDate
                              });
                             }
                              // The upload starts only once every returned image is in the list.
                              // The captured flag then blocks a second upload if this cropper's
                              // Success fires again.
                              if (viewModel.ImageCroppedsList.Count == imageListSource.Count 
                                  & isImageFullyLoadedAtViewModel == false)
                              {
                                  isImageFullyLoadedAtViewModel = true;
                                await viewModel.UploadBeforePhotos();
                              }
                        });       
                    }
                };
                imageCropper.Show(this);


            }
            catch(Exception ex)
            {
                // Only errors thrown while building or showing the cropper reach here; errors
                // inside the later Success callback do not.
                Console.WriteLine(ex);
            }
           
        }

        private DataTemplate CreateGalleryImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });

                var imageFrame = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 114,
                    WidthRequest = 170,
                    Margin = new Thickness(1)
                };
                Grid.SetColumn(imageFrame, 0);

                object background;
                // The page's own resources are searched before the application's; if neither holds
                // "Nude4", the frame keeps its default background.
                if (Resources.TryGetValue("Nude4", out background)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("Nude4", out background)))
                {
                    imageFrame.BackgroundColor = (Color)background;
                }

                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 114,
                    WidthRequest = 170,
                    Margin = new Thickness(1)
                };
                // The path resolves against each item's own BindingContext, so every item object
                // needs an ImageUrl property.
                image.SetBinding(Image.SourceProperty, "ImageUrl");

                imageFrame.Children.Add(image);
                grid.Children.Add(imageFrame);
                return grid;
            });
        }
    }
}
