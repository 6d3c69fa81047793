/*
 * Shows a two-button confirmation popup whose texts and callbacks are set by one of three
 * constructors. The points/certificate and description-only constructors keep the buttons on
 * LetsDoIt and LetMeThinkAboutIt, which pop the popup and then run the stored accept or cancel
 * action. The title/description constructor moves the buttons to AcceptButton_Clicked and
 * DeclineButton_Clicked, which read the _actionButton fields instead.
 */
using Rg.Plugins.Popup.Services;
using System;
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemQuestion : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Set on the first accept tap in AcceptButton_Clicked and never cleared there, so any
        /// later tap returns at once, both while the pop is awaited and after it.
        /// </summary>
        bool isActionBusy;

        Action _acceptAction;
        Action _cancelAction;
        /// <summary>
        /// Copies of the two callbacks, set only by the title/description constructor and read only
        /// by the two handlers it subscribes.
        /// </summary>
        Action _actionButton1;
        Action _actionButton2;


        public RedeemQuestion(string points, string certToChange, Action acceptAction, Action cancelAction = null, string customDescription = "", string acceptButonText = "", string cancelButtonText = "")
        {
            InitializeComponent();

            _acceptAction = acceptAction;
            _cancelAction = cancelAction;

            // The points and certificate values are formatted into the Redeem_Title resource, and
            // the whole result is then uppercased, including the inserted values.
            QuestionLabel.Text = string.Format(TextResources.Redeem_Title, points, certToChange).ToUpper();
            RedeemDescription.Text = string.IsNullOrWhiteSpace(customDescription) ? TextResources.Redeem_Note : customDescription;
            // Null, empty or whitespace-only texts fall back to uppercased resources, but custom
            // texts here are used exactly as passed, while the other constructors uppercase them
            // as well.
            AcceptButton.Text = string.IsNullOrWhiteSpace(acceptButonText) ? TextResources.Redeem_YesRedeemPoints.ToUpper() : acceptButonText;
            DeclineButton.Text =string.IsNullOrWhiteSpace(cancelButtonText)? TextResources.Redeem_NoSaveThem.ToUpper():cancelButtonText;
        }

        public RedeemQuestion(string description,Action letsDoIt, Action letMeThinkAboutIt = null,string letsDoItText=null,string letMethinkAboutItText=null)
        {
            InitializeComponent();

            _acceptAction = letsDoIt;
            _cancelAction = letMeThinkAboutIt;

            RedeemDescription.Text = description;
            // Only null or empty counts as missing here, so a whitespace-only text is kept and
            // uppercased.
            AcceptButton.Text =string.IsNullOrEmpty(letsDoItText)?TextResources.LetsDoIt.ToUpper():letsDoItText.ToUpper();
            DeclineButton.Text =string.IsNullOrEmpty(letMethinkAboutItText)? TextResources.LetMeThinkAboutIt.ToUpper():letMethinkAboutItText.ToUpper();
            isActionBusy = false;
        }

        /// <summary>
        /// This constructor subscribes AcceptButton_Clicked and DeclineButton_Clicked,
        /// in place of the handlers bound in XAML.
        /// </summary>
        public RedeemQuestion(string title,string description, string acceptText = null, string cancelText = null, Action letsDoIt = null, Action letMeThinkAboutIt = null)
        {
            InitializeComponent();

            _acceptAction = letsDoIt;
            _cancelAction = letMeThinkAboutIt;


            QuestionLabel.Text = title;
            RedeemDescription.Text = description;
            AcceptButton.Text = string.IsNullOrEmpty(acceptText) ? TextResources.LetsDoIt.ToUpper() : acceptText.ToUpper();
            DeclineButton.Text = string.IsNullOrEmpty(cancelText) ? TextResources.LetMeThinkAboutIt.ToUpper() : cancelText.ToUpper();
            // Removing the old handlers first means one tap runs a single handler, rather than two
            // handlers that would each pop the popup.
            AcceptButton.Clicked -= LetsDoIt;
            DeclineButton.Clicked -= LetMeThinkAboutIt;
            AcceptButton.Clicked += AcceptButton_Clicked;
            DeclineButton.Clicked += DeclineButton_Clicked;

            _actionButton1 = letsDoIt;
            _actionButton2 = letMeThinkAboutIt;
        }

        private async void AcceptButton_Clicked(object sender, EventArgs e)
        {
            if (this.isActionBusy == true)
            {
                return;
            }

            this.isActionBusy = true;
            // The popup is removed before the callback runs, so the callback runs once the popup
            // is no longer on the popup stack.
            await PopupNavigation.Instance.PopAsync();
            _actionButton1?.Invoke();
        }

        private async void DeclineButton_Clicked(object sender, EventArgs e)
        {
            if (_actionButton2 != null)
            {
                // Unlike the accept path, the cancel callback runs before the pop is awaited.
                _actionButton2?.Invoke();
                await PopupNavigation.Instance.PopAsync();
            }
            else
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Bound in XAML to AcceptButton; the title/description constructor replaces it.
        /// </summary>
        async void LetsDoIt(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            _acceptAction?.Invoke();
        }

        async void LetMeThinkAboutIt(System.Object sender, System.EventArgs e)
        {
            // Both branches pop the popup, and unlike DeclineButton_Clicked, the pop here comes
            // before the callback.
            if (_cancelAction != null)
            {
                await PopupNavigation.Instance.PopAsync();
                _cancelAction();
            }
            else
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
