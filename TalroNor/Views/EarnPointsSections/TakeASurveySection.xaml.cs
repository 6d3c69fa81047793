/*
 * A content view compiled from XAML at build time; this code-behind only loads the markup.
 */
using TalroNor.Controls;
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.EarnPointsSections
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakeASurveySection : ContentView
    {
        public TakeASurveySection()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
