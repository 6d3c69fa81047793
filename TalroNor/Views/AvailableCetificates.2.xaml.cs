/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableCetificates : ContentPage
    {
        public AvailableCetificates()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
