using System;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Home : ContentPage
	{
		public Home()
		{
			InitializeComponent();
			// Runs after InitializeComponent, which creates offerTiles; the tiles get their item
			// layout and their layout for an empty list here in code.
			BindableLayout.SetItemTemplate(offerTiles, CreateOfferTileTemplate());
			BindableLayout.SetEmptyViewTemplate(offerTiles, CreateEmptyOfferTemplate());
			// Keeps iOS page content inside the safe area.
			On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Forwards a picker change to the view model's command, only when the page is bound to a
        /// HomeRewardsViewModel and the command can run.
        /// </summary>
        private void homePickerPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            HomeRewardsViewModel vm = BindingContext as HomeRewardsViewModel;
            if (vm != null && vm.PickerPropertyChangedCommand.CanExecute())
            {
                vm.PickerPropertyChangedCommand.Execute();
            }
        }

        protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
            if (BindingContext is HomeRewardsViewModel vm)
            {
                vm.WhichView = "Home";
                // Once points load, the picker selects its last item: with 3 items SelectedIndex
                // becomes 2, and with none it becomes -1, leaving nothing selected.
                vm.OnPointsLoaded += (s, e) =>
                {
                    if (homePickerPoints.Items != null)
                    {
                        homePickerPoints.SelectedIndex = homePickerPoints.Items.Count - 1;
                    }
                };
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the press was handled, so the page is not popped.
            return true;  /// To Disable System Back Button
        }
    }

}
