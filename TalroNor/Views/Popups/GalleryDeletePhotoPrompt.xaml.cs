/*
 * Asks the user to confirm deleting a gallery photo. Delete raises OnAccept with the checkbox
 * state. Cancel raises OnCancel and then closes the top popup.
 */
using System;
using TalroNor.Models;
using Rg.Plugins.Popup.Services;

namespace TalroNor.Views.Popups
{
    public partial class GalleryDeletePhotoPrompt
    {
        public event EventHandler<GalleryDeletePhotoEventArgs> OnAccept;
        public event EventHandler OnCancel;

        public GalleryDeletePhotoPrompt()
        {
            InitializeComponent();
        }

        private void DeleteClicked(object sender, EventArgs e)
        {
            // This handler leaves the popup open, unlike CancelClicked. If no handler is attached,
            // clicking Delete does nothing.
            OnAccept?.Invoke(this, new GalleryDeletePhotoEventArgs
            {
                DoNotAskAgain = DoNotAskChk.IsChecked
            });
        }

        private void CancelClicked(object sender, EventArgs e)
        {
            OnCancel?.Invoke(this, EventArgs.Empty);
            // Runs after the OnCancel handlers return.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
