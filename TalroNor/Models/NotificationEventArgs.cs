/*
 * Event data carrying the title and message text of a notification.
 */
using System;

namespace TalroNor.Models
{
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }

}
