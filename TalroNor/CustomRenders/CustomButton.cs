/*
 * Button subclass with an empty constructor that adds nothing to Button.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    [DesignTimeVisible(true)]
    public class CustomButton : Button
    {
        public CustomButton()
        {
        }
    }
}
