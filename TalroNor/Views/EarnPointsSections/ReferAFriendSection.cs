/*
 * Xamarin.Forms view whose layout comes entirely from XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.EarnPointsSections
{
    public partial class ReferAFriendSection : ContentView
    {
        public ReferAFriendSection()
        {
            // Builds the XAML-defined children; they don't exist before this.
            InitializeComponent();
        }
    }
}
