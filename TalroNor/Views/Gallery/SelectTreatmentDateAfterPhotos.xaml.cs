/*
 * Code-behind for a Xamarin.Forms content view, with its XAML layout compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectTreatmentDateAfterPhotos : ContentView
    {
        public SelectTreatmentDateAfterPhotos()
        {
            // Builds the elements declared in the XAML; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
