/*
 * A reusable header view whose content is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralHeaderContent : ContentView
    {
        public GeneralHeaderContent()
        {
            // Builds the elements declared in the XAML into this view.
            InitializeComponent();
        }
    }
}
