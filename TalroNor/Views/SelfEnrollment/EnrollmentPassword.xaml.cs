/*
 * Xamarin.Forms page whose constructor loads its compiled XAML layout, then turns on iOS safe-area
 * padding.
 */
using TalroNor.Common;
using TalroNor.ViewModels.SelfEnrollment;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class EnrollmentPassword : ContentPage
  {
    public EnrollmentPassword()
    {
      InitializeComponent();
      // Pads content clear of the iOS notch and status bar; other platforms ignore this setting.
      On<iOS>().SetUseSafeArea(true);
    }
  }
}
