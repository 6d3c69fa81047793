// Stand-in for Forms9Patch (Label, BubblePopup, PointerDirection, StackLayout); other names would clash with Xamarin.Forms.
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Forms9Patch
{
    // Setting HtmlText sets Text to what the HTML shows: tags dropped, entities decoded, white
    // space collapsed, <br> and <p> as line breaks.
    public class Label : Xamarin.Forms.Label
    {
        public static readonly BindableProperty HtmlTextProperty = BindableProperty.Create(nameof(HtmlText), typeof(string), typeof(Label),
            propertyChanged: (b, o, n) => ((Label)b).Text = Visible((string)n));

        public string HtmlText { get => (string)GetValue(HtmlTextProperty); set => SetValue(HtmlTextProperty, value); }

        static string Visible(string html)
        {
            if (html == null) return null;
            var text = Regex.Replace(html, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</?p(\s[^>]*)?>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return Regex.Replace(Regex.Replace(text, @" *\n *", "\n"), @"\n{3,}", "\n\n").Trim();
        }
    }

    public class StackLayout : Xamarin.Forms.StackLayout
    {
    }

    [Flags]
    public enum PointerDirection { Left = 1, Up = 2 }

    // A bubble pointing at its target. IsVisible = true shows it on the popup stack over the page
    // (PageOverlayColor behind it); IsVisible turns false when it leaves the stack.
    public class BubblePopup : ContentView
    {
        readonly PopupPage page = new PopupPage { CloseWhenBackgroundIsClicked = true };

        public BubblePopup(VisualElement target)
        {
            IsVisible = false;
            page.Content = this;
            page.Disappearing += (s, e) => IsVisible = false;
        }

        public float OutlineRadius { get; set; }
        public float OutlineWidth { get; set; }
        public bool HasShadow { get; set; }
        public PointerDirection PointerDirection { get; set; }
        public Color PageOverlayColor { get => page.BackgroundColor; set => page.BackgroundColor = value; }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != nameof(IsVisible)) return;
            var shown = PopupNavigation.Instance.PopupStack.Contains(page);
            if (IsVisible && !shown) _ = PopupNavigation.Instance.PushAsync(page);
            else if (!IsVisible && shown) _ = PopupNavigation.Instance.RemovePageAsync(page);
        }
    }
}
