
/*
 * Code-behind for a XAML content view that adds nothing beyond loading its compiled markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.EarnPointsSections
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompleteYourProfileSection : ContentView
    {
        public CompleteYourProfileSection()
        {
            // Builds the child elements from the XAML, and named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
