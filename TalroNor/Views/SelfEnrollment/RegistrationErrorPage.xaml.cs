/*
 * Builds a Xamarin.Forms page whose content is loaded from its XAML by InitializeComponent.
 */
using Xamarin.Forms;

namespace TalroNor.Views.SelfEnrollment
{
    public partial class RegistrationErrorPage : ContentPage
    {
        public RegistrationErrorPage()
        {
            InitializeComponent();
        }
    }
}
