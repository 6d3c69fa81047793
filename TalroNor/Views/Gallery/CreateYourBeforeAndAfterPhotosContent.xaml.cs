/*
 * Code-behind for a page that passes its UI events to the view model held in BindingContext. When
 * the page appears it loads the items. Taps in two collections switch the before and after photo
 * URLs on or off, and the next and back handlers run navigation commands. Each handler checks
 * CanExecute before Execute and swallows any exception.
 */
using TalroNor.Models;
using TalroNor.ViewModels.Gallery;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateYourBeforeAndAfterPhotosContent : ContentPage
    {
        public CreateYourBeforeAndAfterPhotosContent()
        {
            InitializeComponent();
            // Pads the page on iOS so its content stays inside the safe area insets.
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            try
            {
                // A BindingContext of another type throws here and a null one throws on the next
                // line; both are caught, so loading is quietly skipped.
                var vm = (CreateYourBeforeAndAfterPhotosViewModel)BindingContext;
                if (vm.LoadDataItemsCommand.CanExecute())
                {
                    vm.LoadDataItemsCommand.Execute();
                }
            }
            catch (Exception)
            {
            }
        }

        void SetCurrentBeforeImage(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only the first selected item is used. Clearing SelectedItem below raises this
                // event again with an empty selection, which returns here.
                var item = e.CurrentSelection.FirstOrDefault() as MediaFile;

                if (item == null)
                    return;

                var vm = (CreateYourBeforeAndAfterPhotosViewModel)BindingContext;

                var myBeforePhoto = vm.MyBeforePhoto ?? string.Empty;
                // "NOPHOTO" marks that no photo is chosen. From "NOPHOTO", tapping a.jpg sets
                // a.jpg; tapping a.jpg again sets "NOPHOTO"; tapping b.jpg while a.jpg is set sets
                // b.jpg.
                vm.MyBeforePhoto = myBeforePhoto == "NOPHOTO" ? item.ImageUrl :
                    myBeforePhoto != item.ImageUrl ? item.ImageUrl : "NOPHOTO";

                // The trash icon shows only while a real photo is set.
                vm.ShowTrashIconBefore = vm.MyBeforePhoto != "NOPHOTO";

                // Runs only after the photo and trash flag are updated.
                if (vm.ItemSelectedCommand.CanExecute())
                {
                    vm.ItemSelectedCommand.Execute();
                }
                ((CollectionView)sender).SelectedItem = null;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        void SetCurrentAfterImage(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var item = e.CurrentSelection.FirstOrDefault() as MediaFile;

                if (item == null)
                    return;

                var vm = (CreateYourBeforeAndAfterPhotosViewModel)BindingContext;

                // Unlike the before handler, null is not turned into an empty string, but a null
                // value still differs from a non-null ImageUrl and so selects it.
                var myAfterPhoto = vm.MyAfterPhoto;                

                vm.MyAfterPhoto = myAfterPhoto == "NOPHOTO" ? item.ImageUrl :
                    myAfterPhoto != item.ImageUrl ? item.ImageUrl : "NOPHOTO";

                vm.ShowTrashIconAfter = vm.MyAfterPhoto != "NOPHOTO";

                if (vm.ItemSelectedCommand.CanExecute())
                {
                    vm.ItemSelectedCommand.Execute();
                }
                ((CollectionView)sender).SelectedItem = null;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        void NextLabelClicked(object sender, EventArgs e)
        {
            try
            {
                var vm = (CreateYourBeforeAndAfterPhotosViewModel)BindingContext;
                if (vm.NextMergeBeforeAfterPhotosCommand.CanExecute())
                {
                    vm.NextMergeBeforeAfterPhotosCommand.Execute();
                }
            }
            catch (Exception)
            {
            }
        }

        void GoBackToSelectTreatment(object sender, EventArgs e)
        {
            try
            {
                // Uses a safe cast and null check, so a missing view model does nothing.
                var vm = BindingContext as CreateYourBeforeAndAfterPhotosViewModel;
                if (vm != null && vm.GoBackToSelectTreatmentCommand.CanExecute())
                {
                    vm.GoBackToSelectTreatmentCommand.Execute();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
