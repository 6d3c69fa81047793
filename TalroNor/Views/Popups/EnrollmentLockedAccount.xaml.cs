/*
 * Displays a popup with a message and one main button, and sizes the message label from how many
 * lines the text has. The constructor fills the labels and stores an optional event name. Pressing
 * the first button broadcasts that name through MessagingCenter, with this page as sender, and
 * then closes the top popup. The second button only closes it. The lifecycle and animation
 * overrides only forward to the base class.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnrollmentLockedAccount : PopupPage
    {
		/// <summary>
		/// Event name sent when Button1 is pressed; an empty string means nothing is broadcast.
		/// </summary>
		private string _button1EventMessage = string.Empty;
		
		public EnrollmentLockedAccount (string message = "Due to several unsuccessful attemps to log in, we've temporaly locked your account. Please contact Customer Support at 1-800-555-0100 for assistance.", string button1Text = "OK", string button1EventMessage = "", bool showCloseButton = true)
        {
			InitializeComponent ();
            Message.Text = message;
            Button1.Text = button1Text;
            _button1EventMessage = button1EventMessage;
            // Runs after InitializeComponent because the Message label exists only once the XAML
            // has loaded.
            SetMessageMargins(message);
        }

        private void SetMessageMargins(String message)
        {
	        // The piece count is the newline count plus one, so "a\nb" gives 2 and text without
	        // newlines gives 1.
	        var n = message.Split('\n').Count();
	        // One to three lines get a fixed height of 82 and a bottom margin of 43, so shorter
	        // texts keep the button in the same place.
	        if (3 >= n)
	        {
		        Message.HeightRequest = 82;
		        Message.Margin = new Xamarin.Forms.Thickness(0, 0, 0, 43);
	        }
	        else if (4 == n)
	        {
		        Message.HeightRequest = 82;
		        Message.Margin = new Xamarin.Forms.Thickness(0, 0, 0, 36);
	        }
	        else
	        {
                // In Xamarin.Forms, -1 clears the explicit height request, so the label grows with
                // its five or more lines and the margin shrinks to 22.
                Message.HeightRequest = -1;
		        Message.Margin = new Xamarin.Forms.Thickness(0, 0, 0, 22);
	        }
        }
        // Invoked when a page is about to appear.
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        // Invoked when a page is about to disappear.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        // Invoked when an animation is about to start.
        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();
        }

        // Invoked when an animation has finished.
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
        }

        // Invoked when an animation is about to start.
        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
        }

        // Invoked when an animation has finished.
        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();
        }

        /// <summary>
        /// The async animation hooks also just return the base task and leave the popup's default
        /// animation unchanged.
        /// </summary>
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

        // ### Override methods ###
        // You can override the below methods to handle the Pop-ups's life-cycle.

        // Invoked when the hardware back button is pressed. Not invoked on iOS.
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        // Invoked when the background is clicked.
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        private async void Button1_Clicked(object sender, EventArgs e)
        {
	        // Strings compare by value here, so any non-empty name is broadcast.
	        if (string.Empty != _button1EventMessage)
	        {
		        try
		        {
			        // Subscribers registered for this page type and message run during this call,
			        // and any exception is logged so the popup still closes.
			        Xamarin.Forms.MessagingCenter.Send(this, _button1EventMessage);
		        }
		        catch (Exception es)
		        {
                    Console.WriteLine(es);
                }
	        }

            // Pops the topmost popup with animation, which is expected to be this page.
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void Button2_Clicked(object sender, EventArgs e)
        {
            // Closes the popup without broadcasting anything.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
