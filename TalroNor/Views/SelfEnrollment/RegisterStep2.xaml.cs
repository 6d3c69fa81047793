/*
 * Code-behind for a XAML page that builds its compiled markup and, on iOS, keeps content within
 * the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterStep2 : ContentPage
    {
        public RegisterStep2()
        {
            InitializeComponent();
            // Only iOS applies this setting, padding the page clear of notches and the status bar.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
