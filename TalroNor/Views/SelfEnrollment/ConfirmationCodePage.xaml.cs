/*
 * Drives six single-character boxes for a confirmation code on a page whose binding context is a
 * ConfirmationCodePageViewModel. Each box's text-changed handler does one of two things. It
 * spreads a pasted code of six or more characters across all six boxes. Otherwise it moves focus
 * forward after a digit or back after a deletion, and trims the box to one character. GetEntry
 * turns a TabIndex into its box.
 */
using TalroNor.CustomRenders;
using TalroNor.ViewModels.SelfEnrollment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.SelfEnrollment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationCodePage : ContentPage
    {
        private ConfirmationCodePageViewModel viewmodel;
        public ConfirmationCodePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CodeEntry1.Focus();
            CodeEntry1.BecomeFirstResponder();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The text-changed handler reads IsPastingCode through this field, so the binding
            // context must be set before any box receives text.
            this.viewmodel = (ConfirmationCodePageViewModel)BindingContext;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            if (viewmodel.IsPastingCode)
            {
                return;
            }

            if (e.NewTextValue.Length >= 6)
            {
                // Raising the flag first makes the handler calls triggered by the assignments
                // below return at once instead of moving focus.
                viewmodel.IsPastingCode = true;

                this.CodeEntry1.Text = this.CodeEntry2.Text = this.CodeEntry3.Text =
                this.CodeEntry4.Text = this.CodeEntry5.Text = this.CodeEntry6.Text = string.Empty;

                // Only the first six characters are used. For example, "1234567" fills the boxes
                // with 1 through 6 and drops the 7.
                char[] characters = e.NewTextValue.ToCharArray();
                this.CodeEntry1.Text = characters[0].ToString();
                this.CodeEntry2.Text = characters[1].ToString();
                this.CodeEntry3.Text = characters[2].ToString();
                this.CodeEntry4.Text = characters[3].ToString();
                this.CodeEntry5.Text = characters[4].ToString();
                this.CodeEntry6.Text = characters[5].ToString();

                viewmodel.IsPastingCode = false;

            }
            else
            {
                BorderlessEntry nextFocusedEntry = null;
                // Navigation relies on the boxes' TabIndex values being 1 through 6. A sender that
                // is not a BorderlessEntry counts as index 0.
                int currentIndex = (sender as BorderlessEntry)?.TabIndex ?? 0;

                // A non-digit first character moves no focus but is still trimmed below.
                if (e.NewTextValue.Length > 0 && char.IsDigit(e.NewTextValue.ToCharArray()[0]))
                {
                    int nextIndex = currentIndex + 1;
                    nextFocusedEntry = (nextIndex <= 6) ? this.GetEntry(nextIndex) : null;
                }
                else if (e.NewTextValue.Length == 0)
                {
                    int previousIndex = currentIndex - 1;
                    // Clearing box 1 gives index 0, which GetEntry maps to null, so focus stays
                    // put.
                    nextFocusedEntry = (previousIndex >= 0) ? this.GetEntry(previousIndex) : null;
                }

                if (nextFocusedEntry != null)
                {
                    nextFocusedEntry.Focus();
                    nextFocusedEntry.CursorPosition = 0;
                    // Selecting the single character lets the next keystroke replace it.
                    nextFocusedEntry.SelectionLength = 1;
                }

                // This assignment raises the handler again with one character.
                if (e.NewTextValue.Length > 0)
                {
                    (sender as BorderlessEntry).Text = e.NewTextValue.Substring(0, 1);
                }
            }
        }

        /// <summary>
        /// Returns null for any index outside 1 to 6.
        /// </summary>
        private BorderlessEntry GetEntry(int tabIndex)
        {
            BorderlessEntry entry = null;

            switch (tabIndex)
            {
                case 1:
                    entry = CodeEntry1;
                    break;
                case 2:
                    entry = CodeEntry2;
                    break;
                case 3:
                    entry = CodeEntry3;
                    break;
                case 4:
                    entry = CodeEntry4;
                    break;
                case 5:
                    entry = CodeEntry5;
                    break;
                case 6:
                    entry = CodeEntry6;
                    break;
            }

            return entry;
        }
    }
}
