/*
 * FAQ page code-behind that clears the list selection after each tap and forwards the search
 * entry's text to the view model's search command on the main thread, reporting any failure to
 * analytics.
 */
using TalroNor.Helpers;
using TalroNor.Resources;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAQPage : ContentPage
    {
        public FAQPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            FaqLstVw.ItemTapped += (sender, e) =>
            {
                if (e.Item == null)
                    return;
                // Clearing the selection keeps the tapped row from staying highlighted.
                if (sender is Xamarin.Forms.ListView listView)
                    listView.SelectedItem = null;
            };
        }

        private void SearchEntryOnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Runs after the pending property change has been applied, so Text holds the new value.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // A null BindingContext makes the null-conditional check false, so nothing
                    // runs; a BindingContext of another type throws here and is reported below.
                    var viewModel = (FAQViewModel)BindingContext;
                    if (viewModel?.SearchBarCommand.CanExecute(SearchEntry.Text) == true)
                    {
                        viewModel.SearchBarCommand.Execute(SearchEntry.Text);
                    }
                }
                catch (System.Exception ex)
                {
                    // The exception is reported and not rethrown, so a failed search leaves the
                    // page running.
                    AnalyticsSender.SendException(ex);
                }
            });
        }
    }
}
