/*
 * Code-behind for a reusable Xamarin.Forms view whose content comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileHeaderContent : ContentView
    {
        public ProfileHeaderContent()
        {
            // Builds the XAML-defined elements; named children stay null until this runs.
            InitializeComponent();
        }
    }
}
