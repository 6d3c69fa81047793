/*
 * Code-behind for a XAML-defined page that adds no behavior beyond building its markup.
 */
using TalroNor.CORE.Enums;
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    public partial class ConfirmationPage : ContentPage
    {
        public ConfirmationPage()
        {
            // Loads the XAML layout; any named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
