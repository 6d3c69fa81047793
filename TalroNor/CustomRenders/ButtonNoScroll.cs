/*
 * Button subclass that adds no members and keeps the base behaviour unchanged.
 */
using Xamarin.Forms;
using System.ComponentModel;
using TalroNor.CustomRenders;

namespace TalroNor.CustomRenders
{
    [DesignTimeVisible(true)]
    public class ButtonNoScroll : Button
    {
        public ButtonNoScroll()
        {
        }
    }
}
