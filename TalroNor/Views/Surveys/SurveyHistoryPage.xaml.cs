/*
 * Xamarin.Forms page whose layout is declared entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Surveys
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyHistoryPage : ContentPage
    {
        public SurveyHistoryPage()
        {
            // Loads the XAML-declared layout into this page.
            InitializeComponent();
        }
    }
}
