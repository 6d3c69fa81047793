/*
 * Code-behind whose constructor builds the view from its XAML, which is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiometricAccessControlContent
    {
        public BiometricAccessControlContent()
        {
            // Without this call, the elements declared in the markup are never created.
            InitializeComponent();
        }
    }
}
