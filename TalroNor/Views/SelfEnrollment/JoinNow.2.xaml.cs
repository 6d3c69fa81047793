using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinNow : ContentPage
    {
    }
}
