using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryPage : ContentPage
    {
    }
}
