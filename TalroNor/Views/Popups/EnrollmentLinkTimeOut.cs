using Xamarin.Forms;

namespace TalroNor.Views.Popups
{
    /// <summary>
    /// The expired-link message; its button closes it and sends "GoSingInFrom", on which
    /// EnrollmentPasswordViewModel goes back to sign in.
    /// </summary>
    public class EnrollmentLinkTimeOut : GenericMessagePopup
    {
        // The message's sender: the popup last made (the listener goes by the sender's type only).
        private static EnrollmentLinkTimeOut _last;

        public EnrollmentLinkTimeOut(string title, string message, string buttonText, string iconSource, bool isPersistableOnBackButtonPressed)
            : base(title, message, buttonText, iconSource, () => MessagingCenter.Send(_last, "GoSingInFrom"), isPersistableOnBackButtonPressed)
        {
            _last = this;
        }
    }
}
