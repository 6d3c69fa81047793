/*
 * Page code-behind that builds its XAML-defined layout and keeps its content inside the iOS safe
 * area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalroNor.Views.OneTimeVerification
{
    public partial class OneTimeVerificationContent : ContentPage
    {
        public OneTimeVerificationContent()
        {
            InitializeComponent();
            // Applies only on iOS, padding the page so content stays clear of notches and system
            // bars.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
