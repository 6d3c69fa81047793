/*
 * Builds the controls declared in the page's compiled XAML and keeps content inside the iOS safe
 * area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinNow : ContentPage
    {
        public JoinNow()
        {
            InitializeComponent();
            // Applies only on iOS, padding the page away from the notch and home indicator.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
