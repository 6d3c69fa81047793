/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultsFromYourTreatmentContent : ContentView
    {
        public ResultsFromYourTreatmentContent()
        {
            // Loads the child views declared in the paired XAML.
            InitializeComponent();
        }
    }
}
