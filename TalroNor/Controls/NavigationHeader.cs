/*
 * Builds a page whose whole content is a stack layout holding one label with fixed text.
 */
using Xamarin.Forms;

namespace TalroNor.Controls
{
    public class NavigationHeader : ContentPage
    {
        public NavigationHeader()
        {
            StackLayout stacklayout = new StackLayout();
            stacklayout.Children.Add(
                new Label
                {
                    Text = "Hello ContentPage"
                }
                );
            Content = stacklayout;
        }
    }
}
