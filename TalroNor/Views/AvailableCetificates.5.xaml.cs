using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableCetificates : ContentPage
    {
    }
}
