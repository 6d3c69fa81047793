/*
 * Code-behind for a gallery page that opens a detail view from three kinds of selection: a list
 * row tap, an image tap and a collection selection. Each handler treats the BindingContext as the
 * gallery view model, sets the chosen photo (plus its index or date) on it, then runs its details
 * command if that command can execute. The two tap handlers reload the user's merged photos
 * through the file service and rely on that list matching the displayed items. Any exception is
 * written to the console and otherwise ignored.
 */
using TalroNor.ViewModels;
using TalroNor.ViewModels.Gallery;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewAllYourEnteryGalleryContent : ContentPage
    {
        public ViewAllYourEnteryGalleryContent()
        {
            InitializeComponent();

            // The safe-area setting applies only on iOS.
            On<iOS>().SetUseSafeArea(true);
        }

        async void ListView_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                var Userid = await ((ViewModelBase)BindingContext).GetPaxId();
                var VM = (ViewAllYourEnteryGalleryViewModel)BindingContext;
                VM.ItemMergedSelected = e.ItemIndex;

                List<String> getallpictures = DependencyService.Get<Services.IFileService>().LoadAllPictures(Userid, "merged_photos");

                // The row index is applied to a freshly loaded list, so it assumes the same order
                // and count as the displayed rows; an out-of-range index throws and is caught
                // below.
                VM.MyMergedPhoto = getallpictures.ToArray()[e.ItemIndex].ToString();

                if (VM.ViewDetailsItemCommand.CanExecute())
                {
                    VM.ViewDetailsItemCommand.Execute();
                }
            }
            catch(Exception x)
            {
                Console.WriteLine(x);
            }
        }

        async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                var Userid = await ((ViewModelBase)BindingContext).GetPaxId();
                var VM = (ViewAllYourEnteryGalleryViewModel)BindingContext;
                List<String> getallpictures = DependencyService.Get<Services.IFileService>().LoadAllPictures(Userid, "merged_photos");

                // Turns the image source text into a path comparable with the loaded list, e.g.
                // "File: /a/b.jpg" becomes "/a/b.jpg".
                string pic = ((Xamarin.Forms.Image)sender).Source.ToString().Replace("File: /", "/");
                int counter = 0;
                // The loop never breaks, so with duplicate paths the last match wins; with no
                // match the earlier selection stays and the command still runs.
                foreach (var getpics in getallpictures)
                {
                    if (getpics.Equals(pic))
                    {
                        VM.ItemMergedSelected = counter;
                        VM.MyMergedPhoto = getallpictures.ToArray()[counter].ToString();
                    }
                    counter++;
                }

                if (VM.ViewDetailsItemCommand.CanExecute())
                {
                    VM.ViewDetailsItemCommand.Execute();
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
            }
        }
        void ShowDetailsImageSelected(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var VM = (ViewAllYourEnteryGalleryViewModel)BindingContext;
                // An empty selection or a non-MediaFile item gives null here, so the next line
                // throws and the catch swallows it.
                var eventArgs = e.CurrentSelection.FirstOrDefault() as Models.MediaFile;
                VM.MyMergedPhoto = eventArgs.ImageUrl;
                VM.MyTreatmentDateSelected = eventArgs.ImageDate;
                if (VM.ViewDetailsItemCommand.CanExecute())
                {
                    VM.ViewDetailsItemCommand.Execute();
                }
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
            } 
        }
    }
}
