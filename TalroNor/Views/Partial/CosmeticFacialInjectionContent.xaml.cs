/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CosmeticFacialInjectionContent : ContentView
    {
        public CosmeticFacialInjectionContent()
        {
            // Builds the XAML-defined children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
