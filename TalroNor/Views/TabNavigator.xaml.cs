using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    /// <summary>The tabs: Home, Offers, Rewards, Specialist and Gallery (the pages draw their own tab bar).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabNavigator : TabbedPage
    {
        public TabNavigator()
        {
            InitializeComponent();
        }
    }
}
