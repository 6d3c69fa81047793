/*
 * Code-behind for a XAML page whose constructor loads its markup and keeps iOS content inside the
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterStep1 : ContentPage
    {
        public RegisterStep1()
        {
            // Builds the page's elements from its compiled XAML markup.
            InitializeComponent();

            // iOS only: This will enable the Safe Area Insets
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
