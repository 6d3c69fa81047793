/*
 * WebView with a bindable string Url that defaults to null. The property only stores the value,
 * and no change callback is attached to it.
 */
using TalroNor.CustomRenders;
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    public class CustomWebView : WebView
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create("Url", typeof(string), typeof(CustomWebView), null);

        public string Url
        {
            set { SetValue(UrlProperty, value); }
            get { return (string)GetValue(UrlProperty); }
        }
    }
}
