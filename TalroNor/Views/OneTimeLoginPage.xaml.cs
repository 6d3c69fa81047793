/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML-defined content.
 */
using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneTimeLoginPage : ContentPage
    {
        public OneTimeLoginPage()
        {
            // Creates the controls declared in the page's XAML, which is compiled at build time.
            InitializeComponent();
        }
    }
}
