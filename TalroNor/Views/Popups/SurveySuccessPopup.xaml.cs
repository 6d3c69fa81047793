/*
 * Popup page that loads its XAML layout and, when its button is clicked, notifies OnClose
 * subscribers and then pops the top popup from the popup navigation stack.
 */
using System;
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveySuccessPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SurveySuccessPopup()
        {
            // A layout load failure is only written to the console, so the page is still
            // constructed.
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public event EventHandler OnClose;

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Handlers run before the pop starts; with no subscribers the call is skipped.
            OnClose?.Invoke(this, EventArgs.Empty);
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
