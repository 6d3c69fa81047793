/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderProfileContent : ContentView
    {
        public HeaderProfileContent()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent ();
        }
    }
}
