/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    public partial class PasswordPage : ContentPage
    {
        public PasswordPage()
        {
            InitializeComponent();
        }
    }
}
