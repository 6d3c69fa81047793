/*
 * ContentPage subclass with an empty constructor that adds nothing to the base page.
 */
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    public class DarkModeRender : ContentPage
    {
        public DarkModeRender()
        {
        }

    }
}
