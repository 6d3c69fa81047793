/*
 * Code-behind for a content view whose compiled XAML markup is built in the constructor; it adds
 * no logic of its own.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable CS0169, CS0649
namespace TalroNor.Views.Partial
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DecidingCosmeticFacialInjectionContent : ContentView
    {
        public DecidingCosmeticFacialInjectionContent()
        {
            // Builds the children defined in the XAML; without this call the view stays empty.
            this.InitializeComponent();
        }
    }
}
