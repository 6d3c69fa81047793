using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    /// <summary>The Offers tab: the active offers' tiles; a tap opens the offer's details.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Offers : ContentPage
    {
        public Offers()
        {
            InitializeComponent();
        }
    }
}
