/*
 * Shows a modal popup with a message and one action button. The constructor sets the message and
 * button text, keeps an optional MessagingCenter message name, and sizes the message label by how
 * many lines its text has. Tapping Button1 first sends that message, if one was given, with this
 * page as sender. It then removes the topmost popup from the Rg.Plugins popup stack.
 */
namespace TalroNor.Views.Popups
{
    using Rg.Plugins.Popup.Pages;
    using System;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryCantAddPhoto : PopupPage
    {
        /// <summary>
        /// Message name sent when Button1 is tapped; an empty string means nothing is sent.
        /// </summary>
        private string _button1EventMessage = string.Empty;

        public GalleryCantAddPhoto(string message = "You can´t add an After photo until your provider has entered your treatment information.",
                                   string button1Text = "OK",
                                   string button1EventMessage = "",
                                   bool showCloseButton = true)
        {
            InitializeComponent();
            Message.Text = message;
            Button1.Text = button1Text;
            _button1EventMessage = button1EventMessage;

            // Runs after InitializeComponent so that the Message label already exists.
            SetMessageMargins(message);
        }

        private void SetMessageMargins(string message)
        {
            // Lines are counted by splitting on '\n', so "A\nB\nC" gives 3 and a trailing newline
            // adds one more; wrapping done by the label itself is not counted.
            var messageLines = message.Split('\n').Count();

            // One to three lines keep a fixed height of 82 with a bottom margin of 43; four lines
            // keep that height but reduce the margin to 36.
            if (messageLines <= 3)
            {
                Message.HeightRequest = 82;
                Message.Margin = new Thickness(0, 0, 0, 43);
            }
            else if (messageLines == 4)
            {
                Message.HeightRequest = 82;
                Message.Margin = new Thickness(0, 0, 0, 36);
            }
            else
            {
                // With five or more lines, -1 clears the fixed height so the label sizes to its
                // text, and the margin drops to 22.
                Message.HeightRequest = -1;
                Message.Margin = new Thickness(0, 0, 0, 22);
            }
        }

        /// <summary>
        /// These overrides, through OnBackgroundClicked, only call the PopupPage base and return
        /// its result, adding no behaviour.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();
        }

        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
        }

        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
        }

        protected override System.Threading.Tasks.Task OnAppearingAnimationBeginAsync()
        {
            return base.OnAppearingAnimationBeginAsync();
        }

        protected override System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            return base.OnAppearingAnimationEndAsync();
        }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationBeginAsync()
        {
            return base.OnDisappearingAnimationBeginAsync();
        }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationEndAsync()
        {
            return base.OnDisappearingAnimationEndAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        private async void Button1_Clicked(object sender, EventArgs e)
        {
            if (string.Empty != _button1EventMessage)
            {
                try
                {
                    // An exception from Send is only written to the console, and the popup still
                    // closes.
                    MessagingCenter.Send(this, this._button1EventMessage);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                }
            }
            // Closes the topmost popup whether or not a message was sent.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async void Button2_Clicked(object sender, EventArgs e)
        {
            // Closes the topmost popup without sending any message.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
