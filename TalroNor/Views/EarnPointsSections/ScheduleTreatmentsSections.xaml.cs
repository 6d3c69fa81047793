/*
 * A Xamarin.Forms content view whose markup is compiled from XAML; the constructor only loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.EarnPointsSections
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleTreatmentsSections : ContentView
    {
        public ScheduleTreatmentsSections()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
