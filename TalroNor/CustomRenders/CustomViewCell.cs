/*
 * ViewCell with a bindable SelectedBackgroundColor that defaults to Color.Default. Because the
 * value is stored through SelectedBackgroundColorProperty, it can be set from XAML, styles or
 * bindings.
 */
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    public class CustomViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create("SelectedBackgroundColor", typeof(Color), typeof(CustomViewCell), Color.Default);
        public Color SelectedBackgroundColor
        {
            set { SetValue(SelectedBackgroundColorProperty, value); }
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
        }
    }
}
