using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormalGenericPopup : Grid
    {
        /// <summary>
        /// Callback run after the popup closes; when null, the button only closes the popup.
        /// </summary>
        private Action _buttonAction;

        public NormalGenericPopup(string title, string message, string buttonText, string iconSource, Action action)
        {
            try
            {
                InitializeComponent();

                TitleLbl.Text = title;
                MessageLbl.HtmlText = message;
                ActionBtn.Text = buttonText;

                _buttonAction = action;

                ActionBtn.Clicked += OnActionBtnTapped;

                if (string.IsNullOrEmpty(iconSource))
                {
                    IconImg.IsVisible = false;
                    IconImgSvg.IsVisible = false;
                }
                else
                {
                    // Case-insensitive suffix test, so "logo.SVG" goes to the SVG view and
                    // "logo.png" to the bitmap image.
                    if(iconSource.ToLower().EndsWith("svg"))
                    {
                        IconImgSvg.ResourceId = iconSource;
                    }
                    else
                    {
                        // Uses the Xamarin.Forms implicit string-to-ImageSource conversion.
                        IconImg.Source = (ImageSource)iconSource;
                    }
                    // Only one of the two icon views ends up visible, matching the branch above.
                    IconImg.IsVisible = !string.IsNullOrEmpty(iconSource) && !iconSource.ToLower().EndsWith("svg");
                    IconImgSvg.IsVisible = !string.IsNullOrEmpty(iconSource) && iconSource.ToLower().EndsWith("svg");
                }

                // Labels hide on whitespace-only text, while the button hides only on null or
                // empty text.
                TitleLbl.IsVisible = !string.IsNullOrWhiteSpace(title);
                MessageLbl.IsVisible = !string.IsNullOrWhiteSpace(message);
                ActionBtn.IsVisible = !string.IsNullOrEmpty(buttonText);
            }
            catch (Exception ex)
            {
                // A setup exception is only written to the console, so the view may be left partly
                // filled.
                Console.WriteLine(ex);
            }
        }

        private async void OnActionBtnTapped(object sender, EventArgs e)
        {
            // Pops the topmost popup before the callback runs, so the callback sees the stack
            // without it.
            await PopupNavigation.Instance.PopAsync();
            _buttonAction?.Invoke();
        }
    }
}
