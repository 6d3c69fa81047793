/*
 * Builds a compiled-XAML page whose content stays within the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Landing : ContentPage
    {
        public Landing()
        {
            InitializeComponent();
            // Pads the page clear of iOS notches and home indicators; other platforms ignore this.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
