/*
 * Reusable view whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOptionsProfile : ContentView
    {
        public MenuOptionsProfile()
        {
            // Loads the XAML layout; the view's named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
