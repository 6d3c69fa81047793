/*
 * A Xamarin.Forms page whose content comes entirely from its build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationByEmailPage : ContentPage
    {
        public ConfirmationByEmailPage()
        {
            // Builds the page's XAML-declared elements; they exist only after this call.
            InitializeComponent();
        }
    }
}
