/*
 * Shows a modal warning with a title, a message, a primary button and an optional close button.
 * The constructor fills the XAML-generated controls and stores an event message and a callback.
 * Clicking the primary button broadcasts the message through MessagingCenter when it is not empty,
 * closes the topmost popup, and then runs the callback. The close button only closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarningPopup : PopupPage
    {
        /// <summary>
        /// Left empty, the primary button sends no broadcast; Button1_Clicked compares against
        /// string.Empty to decide.
        /// </summary>
        private string _button1EventMessage = string.Empty;
        private readonly System.Action _button1Action;
        public WarningPopup(string message = "The Warinig Message \n Should be here.", string button1Text = "OK", string button1EventMessage = "", string title="", bool showCloseButton = true, System.Action button1Action = null)
        {
            InitializeComponent();
            Title.Text = title;
            Message.Text = message;
            Button1.Text = button1Text;
            // When showCloseButton is false the close button is hidden, so the primary button is
            // the only way to dismiss the popup.
            Button2.IsVisible = showCloseButton;
            _button1EventMessage = button1EventMessage;
            _button1Action = button1Action;
        }

        /// <summary>
        /// Each lifecycle, animation and back/background override below only forwards to PopupPage,
        /// so the default popup behaviour applies.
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
        private async void Button1_Clicked(object sender, System.EventArgs e)
        {
            if (string.Empty != _button1EventMessage)
            {
                try
                {
                    // Subscribers must register with WarningPopup as the sender type and this
                    // exact message string; a thrown exception is logged and the popup still
                    // closes.
                    MessagingCenter.Send(this, _button1EventMessage);
                }
                catch (System.Exception error)
                {
                    System.Console.WriteLine(error);
                }
            }
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            // The callback runs only after the pop has finished, so any popup it opens is not
            // removed by the pop above.
            _button1Action?.Invoke();
        }
        private async void Button2_Clicked(object sender, System.EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
