/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreAboutMeContent : ContentView
    {
        public MoreAboutMeContent()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
