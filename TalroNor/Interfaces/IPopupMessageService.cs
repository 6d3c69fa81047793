/*
 * Popups that return tasks: a custom message, a terms prompt, a warning, a loading overlay, and
 * redeem confirmations and results. Optional Action callbacks default to null, and
 * WarningMessage's button text defaults to Accept.
 */
using System;
using System.Threading.Tasks;

namespace TalroNor.Interfaces
{
    public interface IPopupMessageService
    {
        Task CustomMessage(string title, string message, string buttonText, string imageSource, Action action = null, bool isPersistableOnBackButtonPressed = false);
        Task AcceptTermsAndConditions(Action acceptedAction, Action declinedAction = null);
        Task WarningMessage(string message, string buttonText = "Accept", Action action = null);
        /// <summary>
        /// Receives the work as an already created Task, together with an optional message.
        /// </summary>
        Task ShowLoading(Task task, string LoadingMessage = null);
        /// <summary>
        /// The empty-string defaults for the description and button texts leave the choice of
        /// wording to the implementation.
        /// </summary>
        Task RedeemPointsMessage(string points, string certToChange, Action acceptAction, Action cancelAction = null, string customDescription = "", string acceptButtonText = "", string cancelButtonText = "");
        Task RedeemResult(bool success, Action acceptAction, string message = null, Action cancelAction = null);
    }
}
