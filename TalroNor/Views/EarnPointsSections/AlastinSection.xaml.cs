/*
 * A Xamarin.Forms content view whose layout comes from compiled XAML; construction only loads that
 * markup.
 */
namespace TalroNor.Views.EarnPointsSections {
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AlastinSection : global::Xamarin.Forms.ContentView {
        public AlastinSection()
        {
            // Builds the XAML-defined children, so named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
