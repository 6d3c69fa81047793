using System;

namespace TalroNor.Views.Popups
{
    /// <summary>
    /// The enrolment failure message with the warning icon; back does not close it, its button
    /// closes it and then runs the action.
    /// </summary>
    public class RegistrationFailPopup : GenericMessagePopup
    {
        public RegistrationFailPopup(string title, string message, string buttonText, Action action)
            : base(title, message, buttonText, "warning.png", action, true)
        {
        }
    }
}
