/*
 * Event data for deleting a gallery photo, carrying a do-not-ask-again choice.
 */
using System;

namespace TalroNor.Models
{
    public class GalleryDeletePhotoEventArgs : EventArgs
    {
        public bool DoNotAskAgain { get; set; }
    }

}
