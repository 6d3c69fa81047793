/*
 * Code-behind for a Xamarin.Forms page where the user picks a "before" image and an "after" image.
 * Each handler takes the SkipAheadViewModel from BindingContext, updates its selection properties,
 * and runs view-model commands only when CanExecute allows. Tapping the same image again clears
 * that side's selection, and picking a different treatment date clears the after image and reloads
 * the after images. All state lives on the view model. Leaving the page goes through
 * GoBackToGalleryMainPage, because the hardware back press is consumed.
 */
using TalroNor.ViewModels;
using System;
using System.IO;
using System.Linq;
using TalroNor.Helpers;
using TalroNor.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkipAheadContent : ContentPage
    {
        public SkipAheadContent()
        {
            InitializeComponent();
            // On iOS this pads the page content so it stays clear of the notch and status-bar
            // areas.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            TreatmentList.ItemTapped += (sender, e) =>
            {
                var item = e.Item;
            };
        }

        protected override void OnAppearing()
        {

            try
            {
                // OnAppearing runs every time the page is shown, so the load command runs again on
                // each return to the page. The cast requires BindingContext to already be a
                // SkipAheadViewModel by then.
                var viewModel = (SkipAheadViewModel)BindingContext;
                if (viewModel.LoadDataCurreItemsSkipCommand.CanExecute())
                {
                    viewModel.LoadDataCurreItemsSkipCommand.Execute();
                }
            }
            catch (Exception ex)
            { }
        }

        private void SetCurrentBeforeImage(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The count check also ignores the SelectionChanged event that fires when this
                // handler clears SelectedItem below. Clearing it lets the same image raise the
                // event again, which the toggle-off case needs.
                if (e.CurrentSelection != null && e.CurrentSelection.Count > 0)
                {

                    var viewModel = (SkipAheadViewModel)BindingContext;
                    var item = e.CurrentSelection.FirstOrDefault() as MediaFile;
                    // Three cases: if nothing is selected, the tapped URL is stored. If the stored
                    // URL equals the tapped one, the selection is cleared. Otherwise the tapped
                    // URL replaces it. For example, with A stored, tapping A gives null and
                    // tapping B gives B.
                    viewModel.BeforeImageSelected = (viewModel.BeforeImageSelected == null) ? item.ImageUrl : (viewModel.BeforeImageSelected == item.ImageUrl) ? null : item.ImageUrl;
                    // The trash icon is shown only while a before image is selected.
                    viewModel.ShowTrashIconBefore = viewModel.BeforeImageSelected != null;
                    if (viewModel.ItemSelectedCommand.CanExecute())
                    {
                        viewModel.ItemSelectedCommand.Execute();
                    }
                    ((CollectionView)sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            { }
        }

        private void SetCurrentAfterImage(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.CurrentSelection != null && e.CurrentSelection.Count > 0)
                {

                    var viewModel = (SkipAheadViewModel)BindingContext;
                    var item = e.CurrentSelection.FirstOrDefault() as MediaFile;
                    // The directory is taken from the tapped image's path before the toggle, even
                    // if the tap deselects it. For example, "/data/photos/x.jpg" gives
                    // "/data/photos".
                    viewModel.DirectoryName = Path.GetDirectoryName(item.ImageUrl.ToString());
                    viewModel.AfterImageSelected = (viewModel.AfterImageSelected == null) ? item.ImageUrl : (viewModel.AfterImageSelected == item.ImageUrl) ? null : item.ImageUrl;
                    viewModel.ShowTrashIconAfter = viewModel.AfterImageSelected != null;
                    // These three commands run in this order, after DirectoryName and
                    // AfterImageSelected have been set.
                    if (viewModel.UpdateDateIndexCommand.CanExecute())
                    {
                        viewModel.UpdateDateIndexCommand.Execute();
                    }
                    if (viewModel.ItemSelectedCommand.CanExecute())
                    {
                        viewModel.ItemSelectedCommand.Execute();
                    }
                    if (viewModel.UpdateTreatmentSelectedCommand.CanExecute())
                    {
                        viewModel.UpdateTreatmentSelectedCommand.Execute();
                    }


                    ((CollectionView)sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            { }
        }


        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                var ViewModel = (SkipAheadViewModel)BindingContext;
                // Building the before/after result is left entirely to the view-model command.
                if (ViewModel.CreateBeforeAfterGoCommand.CanExecute())
                {
                    ViewModel.CreateBeforeAfterGoCommand.Execute();
                }
            }
            catch (Exception ex)
            { }
        }

        private void GoBackToGalleryMainPage(object sender, EventArgs e)
        {
            try
            {
                var ViewModel = (SkipAheadViewModel)BindingContext;
                if (ViewModel.GoBackToGalleryMainPageCommand.CanExecute())
                {
                    ViewModel.GoBackToGalleryMainPageCommand.Execute();
                }
            }
            catch (Exception ex)
            { }
        }

        private void DeleteBeforeImageSelected(object sender, EventArgs e)
        {
            try
            {
                var viewModel = (SkipAheadViewModel)BindingContext;
                if (viewModel.DeleteBeforeImageCommand.CanExecute())
                {
                    viewModel.DeleteBeforeImageCommand.Execute();
                }
            }
            catch (Exception ex)
            { }
        }

        private void DeleteAfterImageSelected(object sender, EventArgs e)
        {
            try
            {
                var viewModel = (SkipAheadViewModel)BindingContext;
                if (viewModel.DeleteAfterImageCommand.CanExecute())
                {
                    viewModel.DeleteAfterImageCommand.Execute();
                }
            }
            catch (Exception ex)
            { }
        }

        private void ShowListTreatmentTapped(object sender, EventArgs e)
        {
            try
            {
                var viewModel = (SkipAheadViewModel)BindingContext;
                // The dropdown flag is flipped first, so the command that follows runs with the
                // new open or closed state.
                if (viewModel.IsDropdownSelected)
                {
                    viewModel.IsDropdownSelected = false;
                }
                else
                {
                    viewModel.IsDropdownSelected = true;
                }

                if (viewModel.ShowTreatmentDatesListCommand.CanExecute())
                {
                    viewModel.ShowTreatmentDatesListCommand.Execute();
                }
            }
            catch (Exception ex)
            { }
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var viewModel = (SkipAheadViewModel)BindingContext;
                // Picking a date stores its index, closes the dropdown, and collapses the list by
                // setting Heightlist to 0.
                viewModel.SelectedIndexDate = e.SelectedItemIndex;
                viewModel.IsDropdownSelected = false;
                viewModel.Heightlist = 0;
                // The after images are reloaded only when the chosen date text differs from the
                // current one. In that case the after selection is cleared first. Choosing the
                // same date keeps the current after image, and ItemSelectedCommand runs in both
                // cases.
                if (viewModel.SelectedDateTreatment != e.SelectedItem.ToString())
                {
                    viewModel.AfterImageSelected = null;
                    viewModel.SelectedDateTreatment = e.SelectedItem.ToString();
                    if (viewModel.ReloadAllAfterImagesCommand.CanExecute())
                    {
                        viewModel.ReloadAllAfterImagesCommand.Execute();
                    }
                }
                if (viewModel.ItemSelectedCommand.CanExecute())
                {
                    viewModel.ItemSelectedCommand.Execute();
                }
            }
            catch (Exception ex)
            {
                // This is the only handler here that reports caught exceptions through
                // AnalyticsSender.
                AnalyticsSender.SendException(ex);
            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped by the
            // system back button.
            return true;
        }
    }
}
