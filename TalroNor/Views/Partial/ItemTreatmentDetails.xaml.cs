/*
 * Code-behind for a XAML page that builds its compiled layout, then keeps content inside the iOS
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemTreatmentDetails : ContentPage
    {
        public ItemTreatmentDetails()
        {
            InitializeComponent();
            // Only takes effect on iOS, padding the page clear of the notch and status bar.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }
    }
}
