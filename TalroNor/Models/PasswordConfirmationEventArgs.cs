/*
 * Event data reporting whether a password confirmation succeeded, with the password given.
 */
using System;


namespace TalroNor.Models
{
    public class PasswordConfirmationEventArgs : EventArgs
    {
        public bool IsSuccessful { get; set; }
        public string Password { get; set; }
    }

}
