/*
 * Builds a content page from its XAML markup, then on iOS lays it out within the device's safe
 * area.
 */
using TalroNor.ViewModels.BuyCertificates;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using FormsPage = Xamarin.Forms.Page;

namespace TalroNor.Views.BuyCertificates
{
	public partial class PurchaseCertsPage : ContentPage
	{
		public PurchaseCertsPage()
		{
			InitializeComponent();
			// Only iOS uses this setting; on other platforms the page layout is unchanged.
			this.On<iOS>().SetUseSafeArea(true);   
		}
	}
}
