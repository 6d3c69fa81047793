/*
 * Renders the view model's "Consumer" terms as rich text into a container when a static callback
 * fires, and blocks hardware back navigation.
 */
using System;
using TalroNor.ViewModels.ContentPages;
using TalroNor.CORE.Models.Contentful;
using TalroNor.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalroNor.Views.ContentPages
{
    public partial class TermsAndConditionsPage : ContentPage
    {
        public static Action OnResponseRetrievedAction { get; set; }
        public TermsAndConditionsPage()
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            // The callback is static, so the most recently constructed page is the one that loads
            // content.
            OnResponseRetrievedAction = LoadContent;
        }

        private void LoadContent()
        {
            var vm = (TermsAndConditionsViewModel)BindingContext;

            if (vm != null)
            {
                foreach (TermsAndConditionsDTO item in vm.Content)
                {
                    // Every "Consumer" entry is appended, and nothing is cleared first, so calling
                    // this twice adds the content again.
                    if (item.Name == "Consumer")
                    {
                        TCMainContainer.Children.Add(ContentfulHelper.DocumentToRichTextConverter(item.TermsMobile.Content));
                    }
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page stays open.
            return true;
        }

    }
}
