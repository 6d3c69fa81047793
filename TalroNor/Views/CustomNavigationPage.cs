using Xamarin.Forms;

namespace TalroNor.Views
{
    /// <summary>
    /// The navigation page the menu's pages open in (the Android head draws its bar); its navigation
    /// bar is hidden, since the pages draw their own header.
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage()
        {
            SetHasNavigationBar(this, false);
        }
    }
}
