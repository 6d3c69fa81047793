/*
 * Shows prescribing information in a list; tapping a row clears the selection and passes that
 * row's PDF link to the bound view model's open command, while the back button is suppressed.
 */
using TalroNor.CORE.Models.Contentful;
using TalroNor.ViewModels.ContentPages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.ContentPages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrescribingPage : ContentPage {
		public PrescribingPage() {
			this.InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true marks back presses as handled, so the page is not popped.
			return true;
		}

		void PrescribingLstVwOnItemSelected(object sender, SelectedItemChangedEventArgs e) {
			// Clearing SelectedItem below raises this event again with null, which returns here.
			if (e.SelectedItem == null)
				return;
			
			((Xamarin.Forms.ListView)sender).SelectedItem = null;
			
			var model = (PrescribingPageModel) BindingContext;
			var item = (PrescribingInformationDTO) e.SelectedItem;
			
			// If the command is unset, the tap does nothing.
			model.OpenPDFCommand?.Execute(item.PdfLink);
		}
	}
}
