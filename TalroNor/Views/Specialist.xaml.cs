/*
 * Code-behind for a page listing specialists. The constructor loads the XAML, sets the list's item
 * template, subscribes to two messages that scroll ListName, and clears the selection after each
 * tap. The button handlers read the tapped Button's Text as a phone number, a street address, an
 * email address or a web URL, and pass it to the dialer, to geocoding plus an external maps app,
 * to a mailto launch or to the browser. The city/state and ZIP text handlers forward a field key
 * to the view model's ValidateCityCommand. Failures are logged to the console or to analytics and
 * are not rethrown.
 */
using System;
using System.Linq;
using Plugin.ExternalMaps;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalroNor.ViewModels;
using TalroNor.Helpers;
using Xamarin.Essentials;
using TalroNor.CustomRenders;
using TalroNor.Controls;
using TalroNor.Models;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Specialist : DarkModeRender
    {

        public Specialist()
        {

            try
            {
                InitializeComponent();
                // The named list exists only after InitializeComponent has run, so the template
                // can be assigned only at this point.
                SpecialistsListView.ItemTemplate = CreateSpecialistItemTemplate();
                MessagingCenter.Subscribe<object>(this, "ScrollListWhereSearch", (sender) =>
                {
                    // Scrolls to the first item in ListName's source. On an empty source
                    // FirstOrDefault gives null.
                    var myItem = ListName.ItemsSource.OfType<object>().FirstOrDefault(); ;
                    ListName.ScrollTo(myItem, ScrollToPosition.Start, true);
                });

                MessagingCenter.Subscribe<object>(this, "ScrollToItem", (sender) =>
                {

                    // The message sender object is itself the list item to scroll to. ForceLayout
                    // runs first on the main thread so the list's layout is current before
                    // scrolling.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ForceLayout();
                        ListName.ScrollTo(sender, ScrollToPosition.MakeVisible, true);
                     });
                });

                On<iOS>().SetUseSafeArea(true);

                ListName.ItemTapped += (sender, e) =>
                {
                    if (e.Item == null)
                    {
                        return;
                    }

                    // Clearing SelectedItem after each tap keeps the row from staying highlighted.
                    var list = sender as ListView;
                    if (list != null)
                        list.SelectedItem = null; //de-select

                };

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        #region AdvSearch funcionts

        private void entryCityStateZIPCode_Unfocused(object sender, FocusEventArgs e)
        {
        }

        #endregion

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Console.WriteLine(sender);
            Console.WriteLine(sender);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button's Text is used as the number. FeatureNotSupportedException is raised
                // on devices with no dialer.
                PhoneDialer.Open((sender as Button).Text);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine(ex);
            }
            catch (FeatureNotSupportedException fEx)
            {
                System.Console.WriteLine(fEx);
            }

            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                var address = sender as Button;

                // Geocodes the button's Text and takes the first match. Its coordinates and the
                // Text as label go to the external maps app. Any exception ends in the empty
                // catch, so the user sees nothing.
                var locations = await Geocoding.GetLocationsAsync(address.Text);

                var location = locations?.FirstOrDefault();

                await CrossExternalMaps.Current.NavigateTo(address.Text, location.Latitude, location.Longitude);
            }
            catch
            {

            }
        }

        private async void EmailOnClicked(object sender, EventArgs e)
        {
            try
            {
                var ctrl = sender as Button;
                // The button's Text becomes the recipient of a mailto URI, and the system opens
                // it.
                await Launcher.OpenAsync(new Uri($"mailto:{ctrl.Text}"));
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        private async void WebPageOnClicked(object sender, EventArgs e)
        {
            try
            {
                // The Text must form an absolute URI, otherwise the Uri constructor throws and the
                // error goes to analytics.
                await Launcher.OpenAsync(new Uri((sender as Button).Text));
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }

        private void CityState_TextChanged(object sender, TextChangedEventArgs e)
        { 
            try
            {
                // BindingContext must be a SpecialistViewModel, or the cast throws and the error
                // is only logged. The "CityState" key tells the command which field changed, and
                // CanExecute is checked before Execute.
                var viewModel = (SpecialistViewModel)this.BindingContext;
                if (viewModel.ValidateCityCommand.CanExecute("CityState"))
                {
                    viewModel.ValidateCityCommand.Execute("CityState");
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void ZipCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var viewModel = (SpecialistViewModel)this.BindingContext;
                // Same flow as the city/state handler, with the "ZipCode" key.
                if (viewModel.ValidateCityCommand.CanExecute("ZipCode"))
                {
                    viewModel.ValidateCityCommand.Execute("ZipCode");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
