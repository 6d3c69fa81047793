/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageDetailPage : ContentPage {
        public ImageDetailPage(string imagePath) {
            // Builds the controls declared in XAML; these exist only after this call.
            InitializeComponent();
        }
    }
}
