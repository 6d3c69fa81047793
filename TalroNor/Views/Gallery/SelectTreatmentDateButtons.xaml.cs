/*
 * Code-behind for a XAML view compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectTreatmentDateButtons
    {
        public SelectTreatmentDateButtons()
        {
            // Builds the markup-declared elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
