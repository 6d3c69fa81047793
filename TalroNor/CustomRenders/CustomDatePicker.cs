/*
 * DatePicker subclass whose constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    public class CustomDatePicker : DatePicker
    {
        public CustomDatePicker() : base()
        {
        }
    }
}
