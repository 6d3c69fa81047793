/*
 * Code-behind for a content view whose layout comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.EarnPointsSections
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AspirePartnersSection : ContentView
    {
        public AspirePartnersSection()
        {
            // Builds the view's elements from the XAML markup.
            InitializeComponent();
        }
    }
}
