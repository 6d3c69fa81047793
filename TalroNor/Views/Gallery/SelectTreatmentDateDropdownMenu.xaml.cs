/*
 * Code-behind whose constructor builds the view from its XAML, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectTreatmentDateDropdownMenu
    {
        public SelectTreatmentDateDropdownMenu()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
