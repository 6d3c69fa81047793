using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResources : ResourceDictionary
    {
        public AppResources()
        {
            // Loads the XAML: the app-wide colours, fonts, styles, icons and converters that
            // App.xaml merges.
            InitializeComponent();
        }
    }
}
